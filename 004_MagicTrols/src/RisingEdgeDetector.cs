/*
 * Reports 1 (or true) for exactly one update after the input goes from zero or below (or false) to
 * positive (or true), and 0 otherwise; only the previous input is remembered, as 0 or 1. The int
 * and bool methods share that memory and output, so calls mixing them are treated as one input
 * stream.
 */
using System.Linq;
using MiscMath;

namespace MagicTrols
{
    public class RisingEdgeDetector
    {
        //input
		
        //output
        private int CurrentValue = 0; //0 or 1

        //memory
        private int? LastInput;
        //algorithm
        public int UpdateAndReturnValueI(int input)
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

            // The first call after construction or ResetState only records the input, and the
            // returned value stays 0.
            if (LastInput != null)
            {
                if (((int)LastInput == 0) && (temp_input == 1))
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

        public bool UpdateAndReturnValueB(bool input)
        {
            int temp_input;
            if (input == true)   //imagine 'true' would be 1, false=0
            {
                temp_input = 1;
            }
            else
            {
                temp_input = 0;
            }

            if (LastInput != null)
            {
                if (((int)LastInput == 0) && (temp_input == 1))
                {
                    CurrentValue = 1;
                }
                else
                {
                    CurrentValue = 0;
                }
            }
            LastInput = temp_input;
            return (CurrentValue != 0); //convert from integer to boolean
        }

        public int ReturnValueOnlyI()
        {
            return CurrentValue;
        }

        public bool ReturnValueOnlyB()
        {
            return (CurrentValue != 0);
        }

        public void ResetState()
        {
            this.CurrentValue = 0;

            LastInput = null;
        }
    }
}
