/*
 * Steps an integer around the ring Min..Max with up and down buttons, reacting only to rising
 * edges and ignoring calls where both or neither rose. One seam cannot be crossed: up stops at
 * EndLoopNr and down stops at the value just after it. EndLoopNr is 0 until SetSpecs sets it.
 */
using System.Linq;
using MiscMath;

namespace MagicTrols
{
	public class ShiftedLoopSwitch
	{
        //input
		
        //output
		
        //memory
        private int CurrentValue = 0;
        private int Min = 0;
        private int Max = 2;
		private int EndLoopNr;
		
        private RisingEdgeDetector REDup = new RisingEdgeDetector();
        private RisingEdgeDetector REDdown = new RisingEdgeDetector();

        //algorithm
        public int UpdateAndReturnValue(int down_butt, int up_butt)
        {
            int temp_down = REDdown.UpdateAndReturnValueI(down_butt);
            int temp_up = REDup.UpdateAndReturnValueI(up_butt);


            // Non-short-circuit & binds tighter than |, so this is true when exactly one edge
            // occurred.
            if ((temp_down == 0 & temp_up != 0) |
                (temp_down != 0 & temp_up == 0))
			{
				{
					if (temp_up != 0)
					{
						if (CurrentValue != this.EndLoopNr)
						{
							this.CurrentValue = this.CurrentValue + 1;
							if (CurrentValue > Max)
							{
								// Passing Max wraps to Min: with Min 0 and Max 2, the value 3
								// becomes 3 − 2 − 1 + 0 = 0.
								CurrentValue = this.CurrentValue - this.Max - 1 + this.Min;
							}
						}
					}
					if (temp_down != 0)
					{
						// The down stop is EndLoopNr's upward neighbour on the ring. With Min 0,
						// Max 2 and EndLoopNr 2 it wraps to 0, so down halts at 0, up halts at 2,
						// and the ring acts as a bounded range.
						int end = this.EndLoopNr + 1;
						if (end > this.Max)
							end = end - this.Max - 1 + this.Min;
						if (CurrentValue != end)
						{
							this.CurrentValue = this.CurrentValue - 1;

							if (CurrentValue < Min)
							{
								this.CurrentValue = this.CurrentValue - this.Min + 1 + this.Max;
							}
						}
					}
                }
            }
            return CurrentValue;
        }

        /// <summary>
        /// Same stepping for boolean buttons, sharing both edge detectors with the int overload.
        /// </summary>
        public int UpdateAndReturnValue(bool down_butt, bool up_butt)
        {
            bool temp_down = REDdown.UpdateAndReturnValueB(down_butt);
            bool temp_up = REDup.UpdateAndReturnValueB(up_butt);


            if ((temp_down == false & temp_up == true) |
                (temp_down == true & temp_up == false))
			{
				{
					if (temp_up == true)
					{
						if (CurrentValue != this.EndLoopNr)
						{
							this.CurrentValue = this.CurrentValue + 1;
							if (CurrentValue > Max)
							{
								CurrentValue = this.CurrentValue - this.Max - 1 + this.Min;
							}
						}
					}
					if (temp_down == true)
					{
						int end = this.EndLoopNr + 1;
						if (end > this.Max)
							end = end - this.Max - 1 + this.Min;
						if (CurrentValue != end)
						{
							this.CurrentValue = this.CurrentValue - 1;

							if (CurrentValue < Min)
							{
								this.CurrentValue = this.CurrentValue - this.Min + 1 + this.Max;
							}
						}
					}
                }
            }
            return CurrentValue;
        }

        public int ReturnValueOnly()
        {
            return CurrentValue;
        }

        public void HardSetValue(int value)
        {
            CurrentValue = value;
        }

		public void SetSpecs(int min, int max, int end_loop_nr)
		{
			this.Min = min;
			this.Max = max;
			this.EndLoopNr = end_loop_nr;
		}
    }
}
