/*
 * Named list type for the report rows that ConvertFromCalDitalesToResponse returns.
 */
namespace global
{
	public class centralizedReportsss : System.Collections.Generic.List<centralizedReports>
	{
	}
}
