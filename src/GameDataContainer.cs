/// <summary>
/// Container for all game datas
/// </summary>
public class GameDataContainer : Singleton<GameDataContainer>
{
    /// <summary>
    /// Achievements data
    /// </summary>
    public AchievementsData achievements;

    protected GameDataContainer()
    {
    }
}
