/*
 * Smooths a stream of values with a running average. The weight on the old average grows by
 * WeightStep per update up to Max_Floating_Weight, so early samples follow the input closely and
 * later ones change the result slowly.
 */
using MiscMath;

namespace MagicTrols
{
    public class FloatingAverage
    {
        //input
		
        //output
		
        //memory
        private float AValue = 0f;
        private float WeightStep = 0.1f;
        private float Max_Floating_Weight = 5f;
        private float Floating_Weight = 0f;
        //algorithm
        public FloatingAverage(float max_floating_weight, float weight_step)
        {
            this.Max_Floating_Weight = max_floating_weight;
            this.WeightStep = weight_step;
        }

        public void HardSetValue(float value)
        {
            this.AValue = value;
        }

        public float UpdateAndReturnValue(float value)
        {
            this.Floating_Weight += this.WeightStep;
            if (this.Floating_Weight > this.Max_Floating_Weight)
                this.Floating_Weight = this.Max_Floating_Weight;

            // With step 0.1 the first update gives (v + 0.1·old)/1.1, mostly the new value; at
            // weight 5 a new value counts one sixth. HardSetValue does not restart the ramp.
            this.AValue = (value + this.Floating_Weight * this.AValue) / (1.0f + Floating_Weight);

            return AValue;
        }

        public float ReturnValue()
        {
            return AValue;
        }

        public void SetParameters(float max_floating_weight, float weight_step)
        {
            this.Max_Floating_Weight = max_floating_weight;
            this.WeightStep = weight_step;
        }
    }
}
