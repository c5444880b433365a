/*
 * Unit tests for the MagicTrols signal helpers: edge detectors, toggle and threshold switches,
 * two-button counters, damped and rate-limited followers, a floating average and a vibration
 * detector. Each test drives one object through a fixed sequence of inputs and checks every
 * output, so the expected arrays also serve as traces of the behaviour. Presses feeds (down, up)
 * pairs to an int-driven and a bool-driven instance in lockstep. Follow and DampedOutputRules
 * apply one set of checks to both damped followers.
 */
using System;
using MiscMath;
using MagicTrols;
using Xunit;

namespace Tests
{
	public class MagicTrolsTests
	{
		[Fact]
		public void RisingEdgeDetector_GivesOneOnlyOnTheStepUp()
		{
			RisingEdgeDetector red = new RisingEdgeDetector();

			// No edge on the first call, even when the input is already high.
			Assert.Equal(0, red.UpdateAndReturnValueI(1));
			Assert.Equal(0, red.UpdateAndReturnValueI(1));
			Assert.Equal(0, red.UpdateAndReturnValueI(-2));
			// Only this step counts as rising, so the expectations treat -2 as low rather than as
			// a nonzero high.
			Assert.Equal(1, red.UpdateAndReturnValueI(5));
			Assert.Equal(0, red.UpdateAndReturnValueI(5));

			// The int and bool calls share the previous input.
			Assert.False(red.UpdateAndReturnValueB(false));
			// The bool call stored false, so the int call with 1 sees a step up; ReturnValueOnlyB
			// then repeats that result without updating.
			Assert.Equal(1, red.UpdateAndReturnValueI(1));
			Assert.True(red.ReturnValueOnlyB());

			// After the reset, the next call counts as a first call again: true gives no edge
			// until a false has been seen.
			red.ResetState();
			Assert.Equal(0, red.ReturnValueOnlyI());
			Assert.False(red.UpdateAndReturnValueB(true));
			Assert.False(red.UpdateAndReturnValueB(false));
			Assert.True(red.UpdateAndReturnValueB(true));
		}

		[Fact]
		public void FallingEdgeDetector_GivesOneOnlyOnTheStepDown()
		{
			FallingEdgeDetector fed = new FallingEdgeDetector();

			Assert.Equal(0, fed.UpdateAndReturnValue(0));
			Assert.Equal(0, fed.UpdateAndReturnValue(3));
			// 3 to 0 is the only step down; 0 to -1 gives 0, so both 0 and -1 count as low.
			Assert.Equal(1, fed.UpdateAndReturnValue(0));
			Assert.Equal(0, fed.UpdateAndReturnValue(-1));

			fed.UpdateAndReturnValue(1);
			// The input before the reset was 1, yet the following 0 gives no edge, because the
			// reset drops that previous input.
			fed.ResetState();
			Assert.Equal(0, fed.ReturnValueOnly());
			Assert.Equal(0, fed.UpdateAndReturnValue(0));
		}

		[Fact]
		public void BallPenSwitch_TogglesOncePerPress()
		{
			BallPenSwitch pen = new BallPenSwitch();
			int[] input = { 0, 1, 1, 0, 1, 0 };
			// Each press from 0 to 1 flips the output once; holding (the second 1) and releasing
			// leave it unchanged.
			int[] output = { 0, 1, 1, 1, 0, 0 };

			for (int i = 0; i < input.Length; i++)
				Assert.Equal(output[i], pen.UpdateAndReturnValue(input[i]));
		}

		[Fact]
		public void Digitizer01_SwitchesOnlyPastTheThresholds()
		{
			Digitizer01 dig = new Digitizer01();
			float[] input = { 0.5f, 0.6f, 0.7f, 0.5f, 0.4f, 0.3f };
			// With the default thresholds, 0.6 still reads 0 and 0.7 switches on; coming down, 0.5
			// and 0.4 stay on and only 0.3 switches off.
			int[] output = { 0, 0, 1, 1, 1, 0 };

			for (int i = 0; i < input.Length; i++)
				Assert.Equal(output[i], dig.UpdateAndReturnValue(input[i]));

			// New thresholds apply at once: 0.25 lies above both, so the output turns on from 0.
			dig.SetSpecs(0.1f, 0.2f);
			Assert.Equal(1, dig.UpdateAndReturnValue(0.25f));
		}

		[Fact]
		public void Digitizer101_HasHysteresisOnBothSidesAndJumpsAcrossZero()
		{
			Digitizer101 dig = new Digitizer101();
			float[] input = { 0.7f, 0.5f, 0.3f, -0.5f, -0.7f, -0.5f, -0.3f, 0.7f, -0.7f, 0.7f };
			// Each side has its own band: ±0.5 holds the last output, ±0.3 falls back to 0, and
			// 0.7 after -0.7 jumps from -1 to 1 with no 0 between.
			int[] output = { 1, 1, 0, 0, -1, -1, 0, 1, -1, 1 };

			for (int i = 0; i < input.Length; i++)
				Assert.Equal(output[i], dig.UpdateAndReturnValue(input[i]));
		}

		/// <summary>
		/// Runs presses as (down, up) pairs through both the int and the bool calls.
		/// </summary>
		static void Presses(Func<int, int, int> int_call, Func<bool, bool, int> bool_call, int[,] presses, int[] expected)
		{
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.Equal(expected[i], int_call(presses[i, 0], presses[i, 1]));
				Assert.Equal(expected[i], bool_call(presses[i, 0] != 0, presses[i, 1] != 0));
			}
		}

		// Nothing (a detector reports no edge on its first call), then up, release, up, release,
		// up, release, both, release, down, release.
		static readonly int[,] UpUpUpBothDown = { { 0, 0 }, { 0, 1 }, { 0, 0 }, { 0, 1 }, { 0, 0 }, { 0, 1 }, { 0, 0 }, { 1, 1 }, { 0, 0 }, { 1, 0 }, { 0, 0 } };

		[Fact]
		public void TwoButtonRangeSwitch_ClampsOrCycles()
		{
			TwoButtonRangeSwitch ints = new TwoButtonRangeSwitch();
			TwoButtonRangeSwitch bools = new TwoButtonRangeSwitch();
			ints.SetSpecs(0, 2, false);
			bools.SetSpecs(0, 2, false);
			// Clamped to 0..2: the third up press stays at 2, both buttons change nothing, and a
			// down press gives 1.
			Presses(ints.UpdateAndReturnValue, bools.UpdateAndReturnValue, UpUpUpBothDown, new[] { 0, 1, 1, 2, 2, 2, 2, 2, 2, 1, 1 });

			// Changing the specs keeps the current value 1, as the next run's first expected
			// output shows.
			ints.SetSpecs(0, 2, true);
			bools.SetSpecs(0, 2, true);
			// Cycling: up from 2 wraps to 0, both buttons still change nothing, and down from 1
			// gives 0; the run below wraps down from 0 to 2.
			Presses(ints.UpdateAndReturnValue, bools.UpdateAndReturnValue, UpUpUpBothDown, new[] { 1, 2, 2, 0, 0, 1, 1, 1, 1, 0, 0 });
			Presses(ints.UpdateAndReturnValue, bools.UpdateAndReturnValue, new[,] { { 1, 0 } }, new[] { 2 });
		}

		[Fact]
		public void ShiftedLoopSwitch_WrapsButStopsAtTheLoopEnd()
		{
			ShiftedLoopSwitch ints = new ShiftedLoopSwitch();
			ShiftedLoopSwitch bools = new ShiftedLoopSwitch();
			ints.SetSpecs(0, 3, 1);
			bools.SetSpecs(0, 3, 1);
			// With shift 1 the values run 2, 3, 0, 1 in order: they wrap between 3 and 0, but up
			// stops at 1 and down stops at 2.
			ints.HardSetValue(2);
			bools.HardSetValue(2);

			Presses(ints.UpdateAndReturnValue, bools.UpdateAndReturnValue, UpUpUpBothDown, new[] { 2, 3, 3, 0, 0, 1, 1, 1, 1, 0, 0 });
			// From 0: up gives 1 and a second up stays there; down goes 0, 3 (wrapping), 2, and
			// the last down stays at 2.
			Presses(ints.UpdateAndReturnValue, bools.UpdateAndReturnValue, new[,] { { 0, 1 }, { 0, 0 }, { 0, 1 }, { 0, 0 }, { 1, 0 }, { 0, 0 }, { 1, 0 }, { 0, 0 }, { 1, 0 }, { 0, 0 }, { 1, 0 } }, new[] { 1, 1, 1, 1, 0, 0, 3, 3, 2, 2, 2 });
		}

		/// <summary>
		/// Steps a damped output toward a target and gives its outputs after one step and at the end.
		/// </summary>
		static float[] Follow(Action<float> hard_set, Action<float> set_input, Action<float> update, Func<float> output, float start, float target)
		{
			hard_set(start);
			set_input(target);
			update(0.0f);
			float unmoved = output();
			update(0.05f);
			float first = output();
			// 2000 steps of 0.05 s give 100 s of simulated time for the output to settle.
			for (int i = 0; i < 2000; i++)
				update(0.05f);
			return new[] { unmoved, first, output() };
		}

		static void DampedOutputRules(Func<VtUnits, float, float, float[]> follow)
		{
			float[] plain = follow(VtUnits.Dimensionless, float.PositiveInfinity, 10.0f);
			Assert.Equal(350.0f, plain[0]);
			// Dimensionless values do not wrap, so the first step heads down from 350 toward 10.
			Assert.True(plain[1] < 350.0f);
			Assert.Equal(10.0f, plain[2], 2);

			// In degrees the output takes the short way, up through 360.
			float[] deg = follow(VtUnits.Deg, float.PositiveInfinity, 10.0f);
			Assert.True(deg[1] > 350.0f);
			// The end value is 370, not 10: the output passes 360 and is not folded back into
			// range.
			Assert.Equal(370.0f, deg[2], 2);

			// The target and the output are held under the maximum.
			float[] limited = follow(VtUnits.Dimensionless, 355.0f, 400.0f);
			// The target 400 lies above the maximum 355, so the output settles at 355.
			Assert.Equal(355.0f, limited[2], 2);
		}

		[Fact]
		public void DampedOutput_FollowsTheTargetTheShortWayWithinLimits()
		{
			DampedOutputRules((units, max, target) =>
			{
				DampedOutput d = new DampedOutput();
				d.setSpecs(2.0f, 4.0f, 1.0f, 0.05f, units, 0.0f, max);
				return Follow(d.hardSetState, d.setInput, d.updateValue, d.getOutput, 350.0f, target);
			});
		}

		[Fact]
		public void DampedOutputRK4_FollowsTheTargetTheShortWayWithinLimits()
		{
			DampedOutputRules((units, max, target) =>
			{
				DampedOutputRK4 d = new DampedOutputRK4();
				d.setSpecs(2.0f, 4.0f, 1.0f, 0.05f, units, 0.0f, max);
				return Follow(d.hardSetState, d.setInput, d.updateValue, d.getOutput, 350.0f, target);
			});
		}

		[Fact]
		public void SpeedLimitedOutput_MovesAtItsRatesWithoutOvershoot()
		{
			SpeedLimitedOutput s = new SpeedLimitedOutput();
			s.setSpecs(2.0f, 1.0f, float.NegativeInfinity, 0.9f, 0.1f);
			s.setInput(0.5f);

			// With no argument the update moves as far as a 0.1 s step, matching the last spec
			// value: rate 2.0 × 0.1 = 0.2.
			s.updateValue();
			Assert.Equal(0.2f, s.getOutput(), 4);
			s.updateValue(0.0f);
			Assert.Equal(0.2f, s.getOutput(), 4);
			s.updateValue(0.1f);
			s.updateValue(0.1f);
			// 0.2 + 0.2 = 0.4, and the next step stops at the input 0.5 instead of reaching 0.6.
			Assert.Equal(0.5f, s.getOutput(), 4);

			s.setInput(0.25f);
			s.updateValue(0.1f);
			// Falling uses the rate 1.0: 0.5 - 0.1 = 0.4, then 0.3, then the output stops at 0.25.
			Assert.Equal(0.4f, s.getOutput(), 4);
			s.updateValue(0.1f);
			s.updateValue(0.1f);
			Assert.Equal(0.25f, s.getOutput(), 4);

			s.setInput(5.0f);
			for (int i = 0; i < 20; i++)
				s.updateValue(0.1f);
			// Twenty steps could rise by 4, but the output stops at the limit 0.9.
			Assert.Equal(0.9f, s.getOutput(), 4);
		}

		[Fact]
		public void FloatingAverage_WeighsHistoryMoreUpToTheMaximum()
		{
			FloatingAverage avg = new FloatingAverage(5.0f, 0.1f);

			avg.HardSetValue(10.0f);
			// The expected values fit (weight × history + input) / (weight + 1) with a starting
			// weight of 0.1: 0.1 × 10 / 1.1 = 10 / 11.
			Assert.Equal(10.0f / 11.0f, avg.UpdateAndReturnValue(0.0f), 4);
			for (int i = 0; i < 100; i++)
				avg.UpdateAndReturnValue(0.0f);

			// The weight stays at 5 after a hard set.
			avg.HardSetValue(6.0f);
			// At weight 5: 5 × 6 / (5 + 1) = 5.
			Assert.Equal(5.0f, avg.UpdateAndReturnValue(0.0f), 4);
		}

		[Fact]
		public void VibrationDetector_MeasuresPeriodAndAmplitude()
		{
			VibrationDetector vib = new VibrationDetector();
			bool amplitude_valid, period_valid, halfperiod_valid;

			Assert.False(vib.GetStatus(out amplitude_valid, out period_valid, out halfperiod_valid));
			Assert.Equal(float.MaxValue, vib.GetPeriod());

			for (int i = 0; i <= 200; i++)
			{
				float t = i * 0.01f;
				// 201 samples taken 0.01 s apart cover 2 s, which is four cycles of a wave with
				// period 0.5, amplitude 3 and offset 1.
				vib.InputValue(t, 1.0f + 3.0f * (float)Math.Sin(2.0 * Math.PI * t / 0.5));
				// A sample that does not move on in time is dropped.
				vib.InputValue(t, 100.0f);
			}

			Assert.True(vib.GetStatus(out amplitude_valid, out period_valid, out halfperiod_valid));
			Assert.Equal(0.5f, vib.GetPeriod(), 2);
			// The amplitude comes out as 3, so it is measured about the wave's middle and the
			// offset does not add to it.
			Assert.Equal(3.0f, vib.GetAmplitude(), 1);
		}

		[Fact]
		public void VibrationDetector_EstimatesThePeriodFromAHalfPeriod()
		{
			VibrationDetector vib = new VibrationDetector();
			// At one sample per second, the swing from 1 down to -1 spans a half period of 2 s.
			float[] values = { 0.0f, 1.0f, 0.0f, -1.0f, 0.0f };
			bool amplitude_valid, period_valid, halfperiod_valid;

			for (int i = 0; i < values.Length; i++)
				vib.InputValue(i, values[i]);

			Assert.False(vib.GetStatus(out amplitude_valid, out period_valid, out halfperiod_valid));
			Assert.True(halfperiod_valid);
			Assert.False(period_valid);
			Assert.False(amplitude_valid);
			// Only a half period is known, so the period is estimated as 2 × 2 = 4.
			Assert.Equal(4.0f, vib.GetPeriod());
		}
	}
}
