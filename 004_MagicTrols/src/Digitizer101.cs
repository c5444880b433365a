/*
 * Three-level hysteresis digitizer: the state is -1, 0 or 1, with thresholds mirrored around zero,
 * so negative inputs drive it to -1 the same way positive ones drive it to 1.
 */
using MiscMath;

namespace MagicTrols
{
	public class Digitizer101
	{
        //input
        //memory
        private int CurrentValue = 0; //0 or 1 or -1

        private float HysteresisLow = 0.4f;
        private float HysteresisHigh = 0.6f;

        //algorithm
        public int UpdateAndReturnValue(float input)
        {
            // A value set through HardSetState other than -1, 0 or 1 matches no case and is
            // returned unchanged until it is set again.
            switch (CurrentValue)
            {
                case 0:
                    if (input > HysteresisHigh)
                        CurrentValue = 1;
                    if (input < -HysteresisHigh)
                        CurrentValue = -1;
                    break;
                case 1:
                    if (input < HysteresisLow)
                        CurrentValue = 0;
                    // A large enough negative swing jumps straight from 1 to -1: with the
                    // defaults, input -0.7 first sets 0, then this check overrides it to -1.
                    if (input < -HysteresisHigh)
                        CurrentValue = -1;
                    break;
                case -1:
                    if (input > -HysteresisLow)
                        CurrentValue = 0;
                    if (input > HysteresisHigh)
                        CurrentValue = 1;
                    break;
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
