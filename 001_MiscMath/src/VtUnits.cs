namespace MiscMath
{
	/// <summary>
	/// Kind of a value, which decides how the difference of two values is measured.
	/// </summary>
	public enum VtUnits
	{
		Dimensionless,
		Deg
	}
}
