/*
 * Formats coins grouped, without decimals: 1234.6 becomes "1,235" in en-US.
 */
namespace TalnoRa.Constants
{
	public abstract class Constants {
		protected Constants()
		{

		}

		public static string FormattedCoins(float amount)
		{
			return amount.ToString("N0");
		}

	}
}
