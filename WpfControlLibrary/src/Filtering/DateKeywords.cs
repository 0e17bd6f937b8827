namespace WpfControlLibrary.Filtering
{
	/// <summary>
	/// Words a date filter text may contain; each culture's provider gives the pattern for each.
	/// </summary>
	public enum DateKeywords
	{
		jan, feb, mar, apr, may, jun, jul, aug, sep, oct, nov, dec,
		mon, tue, wed, thu, fri, sat, sun,
		future, past, add, subtract,
		yesterday, today, tomorrow,
		day, week, month, year
	}
}
