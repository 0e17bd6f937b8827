/*
 * Checks the email-address helpers in Utils and the round trip of encrypting and decrypting a
 * stored password.
 */
using Galbemex.Services.GalbemexUpdate.Lib;
using Xunit;

namespace Tests.UpdateLib
{
    public class UtilsTests
    {
        [Theory]
        [InlineData("a@example.com; b.c@example.se", null)]
        [InlineData("", null)]
        [InlineData("a@example.com;not-an-address", "not-an-address")]
        [InlineData("a b@example.com", "a b@example.com")]
        public void ValidateEmailAddressesNamesTheInvalidAddress(string addresses, string invalid)
        {
            // A null or empty result means every address passed. Otherwise the text contains the
            // first address that failed, shown with any internal space.
            string error = Utils.ValidateEmailAddresses(addresses);

            if (invalid == null)
            {
                Assert.True(string.IsNullOrEmpty(error));
            }
            else
            {
                Assert.Contains(invalid, error);
            }
        }

        [Fact]
        public void TrimAdressesDropsBlanksAndEmptyEntries()
        {
            // The spaces around each address are removed and the blank entry between two
            // separators is dropped, leaving a single ";" between the two addresses.
            Assert.Equal("a@example.com;b@example.se", Utils.TrimAdresses(" a@example.com ; ;b@example.se "));
        }

        [Fact]
        public void TheStoredPasswordDecryptsToWhatWasEncrypted()
        {
            // The stored form must differ from the plain text and must decrypt back to it exactly,
            // including non-ASCII letters and spaces.
            string stored = Utils.EncryptString(Utils.ToSecureString("lösen ord!"));

            Assert.NotEqual("lösen ord!", stored);
            Assert.Equal("lösen ord!", Utils.ToInsecureString(Utils.DecryptString(stored)));
            // An empty stored string decrypts to an empty password.
            Assert.Equal("", Utils.ToInsecureString(Utils.DecryptString("")));
        }
    }
}
