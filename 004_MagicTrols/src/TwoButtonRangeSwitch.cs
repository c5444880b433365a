/*
 * Keeps an integer in Min..Max that an up button raises and a down button lowers by one on each
 * rising edge, with a separate edge detector per button. If both rise in the same call, nothing
 * changes. SetSpecs chooses between stopping at the limits and wrapping around to the other end.
 */
using MiscMath;


namespace MagicTrols
{
    public class TwoButtonRangeSwitch
    {
        //input

        //output

        //memory
        private int CurrentValue = 0;
        private int Min = 0;
		private int Max = 2;
		private bool doCycle = false;
		private RisingEdgeDetector REDup = new RisingEdgeDetector();
        private RisingEdgeDetector REDdown = new RisingEdgeDetector();

        //algorithm
        public int UpdateAndReturnValue(int down_butt, int up_butt)
        {
            int temp_down = REDdown.UpdateAndReturnValueI(down_butt);
            int temp_up = REDup.UpdateAndReturnValueI(up_butt);

            // & binds tighter than |, so this reads as exactly one edge.
            if ((temp_down == 0 & temp_up != 0) |
                temp_down != 0 & temp_up == 0)
			{
				if (temp_down != 0)
					this.CurrentValue = this.CurrentValue - 1;
				if (temp_up != 0)
					this.CurrentValue = this.CurrentValue + 1;
				if (doCycle == true)
				{
					// Wrapping by one step: with Min 0 and Max 2, up from 2 gives 3 − 2 − 1 + 0 =
					// 0, and down from 0 gives −1 − 0 + 1 + 2 = 2.
					if (CurrentValue > Max)
						CurrentValue = this.CurrentValue - this.Max - 1 + this.Min;
					if (CurrentValue < Min)
						CurrentValue = this.CurrentValue - this.Min + 1 + this.Max;
				}
				else
				{
					// Without cycling, up at Max and down at Min leave the value where it is.
					if (CurrentValue > Max)
						CurrentValue = this.Max;
					if (CurrentValue < Min)
						CurrentValue = this.Min;					
				}
            }
            return CurrentValue;
        }

        /// <summary>
        /// Shares REDup and REDdown with the int overload.
        /// </summary>
        public int UpdateAndReturnValue(bool down_butt, bool up_butt)
        {
            bool temp_down = REDdown.UpdateAndReturnValueB(down_butt);
            bool temp_up = REDup.UpdateAndReturnValueB(up_butt);

			if ((temp_down == true & temp_up == false) |
                temp_down == false & temp_up == true)
			{
				if (temp_down == true)
					this.CurrentValue = this.CurrentValue - 1;
				if (temp_up == true)
					this.CurrentValue = this.CurrentValue + 1;
				if (doCycle == true)
				{
					if (CurrentValue > Max)
						CurrentValue = this.CurrentValue - this.Max - 1 + this.Min;
					if (CurrentValue < Min)
						CurrentValue = this.CurrentValue - this.Min + 1 + this.Max;
				}
				else
				{
					if (CurrentValue > Max)
						CurrentValue = this.Max;
					if (CurrentValue < Min)
						CurrentValue = this.Min;					
				}
            }
            return CurrentValue;
        }

        public int ReturnValueOnly()
        {
            return CurrentValue;
        }

        public void HardSetState(int value)
        {
            CurrentValue = value;
        }

        public void SetSpecs(int min, int max, bool do_cycle)
        {
			this.Min = min;
			this.Max = max;
			this.doCycle = do_cycle;
        }

    }
}
