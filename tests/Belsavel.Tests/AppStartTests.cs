/*
 * Runs two seconds of start-up, then checks the start flag, at least 60 frames and no logged
 * errors.
 */
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class AppStartTests : GameTest
    {
        [Fact]
        public void StartRunsFramesWithoutErrors()
        {
            StartGame(2f);

            Assert.True(Start);
            Assert.True(Time.frameCount >= 60);
            Assert.Empty(Errors);
        }
    }
}
