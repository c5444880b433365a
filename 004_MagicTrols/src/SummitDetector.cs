/*
 * Declares an empty class with only a parameterless constructor, holding no state.
 */
namespace MagicTrols
{
	public class SummitDetector
	{		
		public SummitDetector()
		{			
		}
	}
}
