using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void M1_LevelSelect_OpensReachedLevelsInBlocksOf15()
        {
            Play.Menu();
            StaticData.HigestLevel = 3;
            string screen = Play.Run("click Play", "show");
            Assert.Contains("[3]\n", screen);
            Assert.Contains("[4] (off)", screen);
            Assert.Contains("[15] (off)", screen);
            Assert.DoesNotContain("[16]", screen);
            Play.NoErrors();
        }
    }
}
