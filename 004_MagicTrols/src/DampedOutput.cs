/*
 * Drives an output toward a requested value like a mass on a spring with a damper. setInput stores
 * the clamped target, each updateValue call integrates one step of length dT, and getOutput reads
 * the clamped position. Velocity is not stored but estimated from the last two positions, so
 * hardSetState writes both of them. Limits from setSpecs apply only to later setInput and update
 * calls.
 */
using System;
using MiscMath;


namespace MagicTrols
{
	public class DampedOutput
	{
		//input
        public float Weight = 1.0f;
        public float Stiffness = 1.0f;
        public float Damping = 1.0f;
        public float MinValue = Single.NegativeInfinity;
        public float MaxValue = Single.PositiveInfinity;
        public VtUnits ValueType = VtUnits.Dimensionless;
        public float dT = 0.01f; // dT = timespan of last run.
        public float ExtraForce = 0.0f;

        //output

        //memory
        private float LastAValue = 0.0f;
        private float AValue = 0.0f;

        private float RequestedValue = 0.0f;

        //algorithm
        public void updateValue()
        {
            if (dT > 0.0f)
            {
                // Velocity is the position change of the previous step divided by the current dT,
                // so changing dT between calls rescales the estimate.
                float diff_v = MathFnc.GetDifferenceOfTwoValues(this.ValueType, LastAValue, AValue);
                float velocity = diff_v / dT;
                float diff_x = MathFnc.GetDifferenceOfTwoValues(this.ValueType, AValue, RequestedValue);
                float forceStiff = (diff_x * Stiffness);
                float forceDamp = (-velocity * Damping);
                float acceleration = (forceStiff + forceDamp + ExtraForce) / Weight;
                LastAValue = AValue;
                // Constant-acceleration step: with velocity 1, acceleration 2 and dT 0.01 the
                // output moves 0.01 + 0.0001 = 0.0101.
                AValue += (velocity * dT) + (0.5f * acceleration * dT * dT);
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
            // Setting LastAValue as well makes the next velocity estimate start from two equal
            // positions.
            LastAValue = value;
        }

        public void setSpecs(float damping, float stiffness, float weight, float dt, VtUnits value_type, float min, float max)
        {
            this.Damping = damping;
            this.Stiffness = stiffness;
            this.Weight = weight;
            this.dT = dt;
            this.ValueType = value_type;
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
