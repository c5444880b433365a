using System.Linq;

namespace MagicTrols
{
	// The Magic Control Trols box of magic functions
	public class VibrationDetector
	{
		public VibrationDetector()
		{
		}
		
		//INPUT
		public void InputValue(float time, float value)
		{
			// Each sample is compared with the previous one. A peak or trough is put on the
			// previous sample when the slope changes sign there.
			PointInfo CurrentPoint = new PointInfo(); //inputpoint with time and value
			CurrentPoint.time = time;
			CurrentPoint.value = value;
			CurrentPoint.is_valid = true;

			if (LastPoint.is_valid == true)
			{
				//calculate the in_derivation. (in_derivation = derivation from last_value to current_value)
				float dt = CurrentPoint.time - LastPoint.time;
				// Samples with a time step under 1e-9, including samples that go back in time, are
				// dropped without replacing LastPoint.
				if (dt < 0.000000001)
					return;
				CurrentPoint.in_derivation = (CurrentPoint.value - LastPoint.value) / dt;
				CurrentPoint.derivation_is_valid = true;

				// A point is classed only when it has a valid incoming slope, so the first two
				// samples can never be a summit or valley.
				if (LastPoint.derivation_is_valid == true)
				{
					//detect summit:
					if (LastPoint.in_derivation >= 0 && CurrentPoint.in_derivation < 0)
					{
						//the vibrationdetector is in summit mode
						
						LastPoint.type = PointType.Summit;
						//calculate halfperiod (summit to valley)
						if (LastValley.is_valid == true)
						{
							this.HalfPeriod = LastPoint.time - LastValley.time;
							// A half period gives an estimated full period. A true
							// summit-to-summit measurement just below overwrites it when
							// available.
							this.Period = 2.0f * this.HalfPeriod;
							this.IsValidHalfPeriod = true;
						}
						//calculate  period (summit to summit)
						if (LastSummit.is_valid == true)
						{
							this.Period = LastPoint.time - LastSummit.time;
							IsValidPeriod = true;
						}
						//calulate the amlitude: the average of the differences from : valley to summit, valley to summit
						if (LastSummit.is_valid == true && LastValley.is_valid == true)
						{
							// Half of the mean peak-to-valley height. With summits 10 and 8 and a
							// valley 2, this is 0.5*(9-2) = 3.5.
							this.Amplitude = 0.5f * (0.5f * (LastSummit.value + LastPoint.value) - LastValley.value);
							IsValidAmplitude = true;
						}
						//save the last summit
						LastSummit = LastPoint;
					}					
					//detect Valley
					if (LastPoint.in_derivation <= 0 && CurrentPoint.in_derivation > 0)
					{
						//the vibrationdetector is in valley mode
						LastPoint.type = PointType.Valley;
						//calculate halfperiod (valley to summit)					
						if (LastSummit.is_valid == true)
						{
							this.HalfPeriod = LastPoint.time - LastSummit.time;
							this.Period = 2.0f * this.HalfPeriod;
							this.IsValidHalfPeriod = true;
						}
						//calculate  period (valley to valley)
						if (LastValley.is_valid == true)
						{
							this.Period = LastPoint.time - LastValley.time;
							IsValidPeriod = true;
						}
						//calulate the amlitude: the average of the differences from : summit to valley, summit to valley
						if (LastSummit.is_valid == true && LastValley.is_valid == true)
						{
							// Half of the mean peak-to-valley height. With a summit 10 and valleys
							// 2 and 4, this is 0.5*(10-3) = 3.5.
							this.Amplitude = 0.5f * (LastSummit.value - 0.5f * (LastValley.value + LastPoint.value));
							IsValidAmplitude = true;
						}
						//save the last valley
						LastValley = LastPoint;
					}					
				}
			}
			//Now put ImputPoint at 'LastPoint', so we can use the old value next time.
			LastPoint = CurrentPoint;
		}

		//GetFunctions()
		public float GetPeriod()
		{
			return Period;
		}
		public float GetAmplitude()
		{
			return Amplitude;
		}
		
		//status
		//IsValidAmplitude 
		//IsValidPeriod 
		//IsValidHalfPeriod 
		public bool GetStatus(out bool is_amplitude_valid, out bool is_period_valid, out bool is_halfperiod_valid)
		{
			is_amplitude_valid = IsValidAmplitude;
			is_period_valid = IsValidPeriod;
			is_halfperiod_valid = IsValidHalfPeriod;
			// Returns true only when amplitude, period and half period have all been measured at
			// least once. The flags are never cleared.
			return (this.IsValidAmplitude && this.IsValidPeriod && this.IsValidHalfPeriod);
		}
		
		
		//--------local definitions
		private class PointInfo
		{
			public float value, time , in_derivation;
			public bool is_valid = false;
			public bool derivation_is_valid = false;
			public PointType type = PointType.Normal;			
		}
		
		private enum PointType : int
		{
			Normal = 0,
			Summit = 1,
			Valley = 2,		
		}
		
		private PointInfo LastPoint = new PointInfo();
		
		private PointInfo LastSummit = new PointInfo();
		private PointInfo LastValley = new PointInfo();
		
		private bool IsValidPeriod = false;
		/// <summary>
		/// The period starts at float.MaxValue, so reading it before it is valid gives a huge value
		/// rather than zero.
		/// </summary>
		private float Period = float.MaxValue;
		
		private bool IsValidHalfPeriod = false;
		private float HalfPeriod = float.MaxValue;
		
		private bool IsValidAmplitude = false;
		private float Amplitude = 0;
	}
}
