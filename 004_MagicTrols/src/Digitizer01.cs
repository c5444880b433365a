/*
 * Converts an analog input into 0 or 1 with hysteresis. The state rises only above HysteresisHigh
 * and falls only below HysteresisLow, so noise between the two thresholds does not toggle it.
 */
using MiscMath;

namespace MagicTrols
{
	public class Digitizer01
	{
        //input
        //memory
        private int CurrentValue = 0; //0 or 1

        private float HysteresisLow = 0.4f;
        private float HysteresisHigh = 0.6f;

        //algorithm
        public int UpdateAndReturnValue(float input)
        {
            // With the defaults, 0.7 sets 1, a later 0.5 keeps 1, and 0.3 returns it to 0.
            if (CurrentValue == 0)
            {
                if (input > HysteresisHigh)
                    CurrentValue = 1;
            }
            else
            {
                if (input < HysteresisLow)
                    CurrentValue = 0;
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

        public void SetSpecs(float hysteresis_low, float hysteresis_high)
        {
            HysteresisLow = hysteresis_low;
            HysteresisHigh = hysteresis_high;
        }

	}
}
