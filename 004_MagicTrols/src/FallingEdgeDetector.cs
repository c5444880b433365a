/*
 * Reports 1 for exactly one update after the input goes from positive to zero or below, and 0
 * otherwise. Only the previous input is remembered, normalized to 0 or 1.
 */
using MiscMath;

namespace MagicTrols
{
    public class FallingEdgeDetector
    {
        //input
        
        //outputs
        private int CurrentValue = 0; //0 or 1

        //memory
        private int? LastInput;

        //algorithm
        public int UpdateAndReturnValue(int input)
        {
            int temp_input;
            if (input > 0)
            {
                temp_input = 1;
            }
            else
            {
                temp_input = 0;
            }

            // The first call after construction or ResetState has no previous input, so it only
            // records the input and returns the stored 0.
            if (LastInput != null)
            {
                if (((int)LastInput == 1) && (temp_input == 0))
                {
                    CurrentValue = 1;
                }
                else
                {
                    CurrentValue = 0;
                }
            }
            LastInput = temp_input;
            return CurrentValue;
        }

        public int ReturnValueOnly()
        {
            return CurrentValue;
        }

        public void ResetState()
        {
            this.CurrentValue = 0;

            LastInput = null;
        }
    }
}
