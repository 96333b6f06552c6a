/*
 * Checks that SwitchableTimer times named states as Switch moves between them, with Run advancing
 * engine time. Switch returns false when the state is already current, and Reset ends the current
 * state so that switching back to it counts anew.
 */
using Xunit;

namespace DevilDash.Tests
{
    public class TimerTests : EngineTest
    {
        [Fact]
        public void TimerKeepsLastAndTotalTimePerState()
        {
            var timer = new SwitchableTimer();
            timer.Switch("run");
            Run(1);
            timer.Switch("jump");
            Run(0.5f);
            Assert.False(timer.Switch("jump"));
            timer.Switch("run");
            Run(2);

            // Run spans 1 s and then 2 s, so the last duration is 2 and the total is 3.
            Assert.Equal(2, timer.LastDuration("run"), 3);
            Assert.Equal(3, timer.TotalDuration("run"), 3);
            Assert.Equal(0.5, timer.TotalDuration("jump"), 3);
        }

        [Fact]
        public void TimerResetLetsTheStateItWasInBeEnteredAgain()
        {
            var timer = new SwitchableTimer();
            timer.Switch("run");
            Run(1);
            timer.Reset();

            Assert.True(timer.Switch("run"));
            Run(0.5f);
            Assert.Equal(0.5, timer.TotalDuration("run"), 3);
        }
    }
}
