/*
 * Moves the output toward a requested value at a fixed rate per second: SpeedUp when below the
 * target, SpeedDown otherwise. It never overshoots the target and then clamps to
 * MinValue..MaxValue. setInput clamps the target with the limits current at that call, so limits
 * set later do not re-clamp a stored target, although updateValue still clamps the output.
 */
using System;
using MiscMath;


namespace MagicTrols
{
	public class SpeedLimitedOutput
	{
		// This thingie is useful for simulating electrical circuits with super slew rates.
		//input
        public float SpeedUp = 1.0f;
        public float SpeedDown = 1.0f;
        public float Damping = 1.0f;
        public float MinValue = Single.NegativeInfinity;
        public float MaxValue = Single.PositiveInfinity;
        public float dT = 0.01f; // dT = timespan of last run.

        //output

        //memory
        private float AValue = 0.0f;

        private float RequestedValue = 0.0f;

        public void updateValue()
        {
            if (dT > 0.0f)
			{
				if (AValue < RequestedValue)
				{
					// With SpeedUp 1 and dT 0.01 each call adds 0.01, so going from 0 to 0.5 takes
					// 50 calls; the check below stops on the target instead of passing it.
					this.AValue += (this.SpeedUp * dT);
					if (this.AValue > RequestedValue)
						this.AValue = RequestedValue;
				}
				else
				{
					// This also runs when the output already equals the target, and the following
					// check puts it straight back.
					this.AValue -= (this.SpeedDown * dT);
					if (this.AValue < RequestedValue)
						this.AValue = this.RequestedValue;
				}
                if (AValue > MaxValue)
                    AValue = MaxValue;
                if (AValue < MinValue)
                    AValue = MinValue;
			}
		
		}

        public void updateValue(float dt)
        {
            this.dT = dt;
            updateValue();
        }

        public void hardSetState(float value)
        {
            if (value > MaxValue)
                value = MaxValue;
            if (value < MinValue)
                value = MinValue;
            AValue = value;
        }

        public void setSpecs(float speed_up, float speed_down, float min, float max, float dt)
        {
			this.SpeedUp = speed_up;
			this.SpeedDown = speed_down;
            this.dT = dt;
            this.MinValue = min;
            this.MaxValue = max;
        }
		
        public void setInput(float value)
        {
            if (value > MaxValue)
                value = MaxValue;
            if (value < MinValue)
                value = MinValue;
            this.RequestedValue = value;
        }

        public float getOutput()
        {
            return AValue;
        }
	}
}
