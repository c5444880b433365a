/*
 * Turns a button into a toggle: each rising edge of the input, found by the RisingEdgeDetector,
 * flips a stored 0/1 state, like a retractable pen.
 */
namespace MagicTrols
{
    public class BallPenSwitch
    {
        //input

        RisingEdgeDetector RED = new RisingEdgeDetector();

        //output

        //memory

        private int CurrentValue = 0; //0 or 1

        public int UpdateAndReturnValue(int input)
        {
            // Input above zero counts as pressed, and holding it yields only one edge, so one
            // flip.
            int rising_edge = RED.UpdateAndReturnValueI(input);

            if (CurrentValue == 0)
            {
                if (rising_edge >= 1)
                    CurrentValue = 1;
            }
            else
            {
                if (rising_edge >= 1)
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
    }
}
