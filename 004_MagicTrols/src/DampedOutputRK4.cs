/*
 * Follows a target with the same spring, damper and mass model, but integrates it with
 * fourth-order Runge-Kutta and keeps position and velocity explicitly in a TState. setInput stores
 * the clamped target. updateValue advances CurState by dT through integrate, clamps the position
 * and copies it to AValue, which getOutput returns. Clamping the position leaves the velocity
 * unchanged.
 */
using System;
using MiscMath;

namespace MagicTrols
{
	public class DampedOutputRK4
	{
        /// <summary>
        /// Position and velocity of the simulated mass; integrate updates an instance in place.
        /// </summary>
        public class TState
        {
            public float x = 0.0f;  //position in x direction 
            public float v = 0.0f;  //velocity in x direction
            
            public TState()
            { 
            }

            public TState(float _x, float _v)
            {
                x = _x;
                v = _v;
            }
        }

        /// <summary>
        /// Rates of change of a TState, as produced by evaluate.
        /// </summary>
        public class TDerivative 
        { 
            public float dx = 0.0f;	//dx/dt = velocity
            public float dv = 0.0f; //dv/dt = acceleration
            
            public TDerivative()
            { 
            }
        } 
        
        //input
        public float Weight = 1.0f;
        public float Stiffness = 1.0f;
        public float Damping = 1.0f;
        public float MinValue = Single.NegativeInfinity;
        public float MaxValue = Single.PositiveInfinity;
        public VtUnits ValueType = VtUnits.Dimensionless;
        public float dT = 0.01f; // dT = timespan of last run.
        public float ExtraForce = 0.0f;
        
        //memory
        private float AValue = 0.0f;
        private TState CurState = new TState();
        private float RequestedValue = 0.0f;
        
        //algorithm
        public void updateValue()
        {
			// If dT is zero or negative, nothing moves and AValue keeps its last value.
			if (dT > 0.0f)
			{
				integrate(CurState, dT);
				if (CurState.x > MaxValue)
					CurState.x = MaxValue;
				if (CurState.x < MinValue)
					CurState.x = MinValue;
				AValue = CurState.x;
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
            CurState.x = AValue;
            // Zeroing the velocity makes the mass start at rest at the new value.
            CurState.v = 0;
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

        /// <summary>
        /// Reads RequestedValue and the public coefficients at call time, so all four RK4 stages
        /// see the same target and forces.
        /// </summary>
        private float acceleration(TState state)
        {
            float diff_x = MathFnc.GetDifferenceOfTwoValues(this.ValueType, state.x, RequestedValue);
            float forceStiff = (diff_x * Stiffness);
            float forceDamp = (-state.v * Damping);
            return (forceStiff + forceDamp + ExtraForce) / Weight;
        }
        private TDerivative evaluate(TState initial)
        {
            TDerivative output = new TDerivative();
            output.dx = initial.v;
            output.dv = acceleration(initial);
            return output;
        }
        /// <summary>
        /// Takes the slope at a trial state reached by following derivative d from initial for dt;
        /// initial itself is not modified.
        /// </summary>
        private TDerivative evaluate(TState initial,
                         float dt, TDerivative d)
        {
            TState state = new TState();
            TDerivative output = new TDerivative();
            state.x = initial.x + d.dx * dt;
            state.v = initial.v + d.dv * dt;
            output.dx = state.v;
            output.dv = acceleration(state);
            return output;
        }

        /// <summary>
        /// a is the slope at the start, b and c are slopes at the half step, and d is the slope at
        /// the full step.
        /// </summary>
        private void integrate(TState state, float dt)
        {
            TDerivative a, b, c, d;
            a = evaluate(state);
            b = evaluate(state, dt * 0.5f, a);
            c = evaluate(state, dt * 0.5f, b);
            d = evaluate(state, dt, c);
            
            // Weights 1, 2, 2, 1 over 6: slopes 1, 2, 2 and 3 average to (1 + 2·(2+2) + 3)/6 = 2.
            float dxdt = (1.0f / 6.0f) * (a.dx + 2 * (b.dx + c.dx) + d.dx);
            float dvdt = (1.0f / 6.0f) * (a.dv + 2 * (b.dv + c.dv) + d.dv);
            state.x = state.x + dxdt * dt;
            state.v = state.v +dvdt * dt;
        }
	}
}
