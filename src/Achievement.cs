using System;
using UnityEngine;

/// <summary>
/// Achievement base class
/// </summary>
public class Achievement : ScriptableObject
{
    /// <summary>
    /// Achievement completed
    /// </summary>
    public event Action<Achievement> Completed;

    /// <summary>
    /// Name for localization
    /// </summary>
    public string localizationKeyName;

    /// <summary>
    /// Sprite for achievement icon
    /// </summary>
    public Sprite sprite;

    /// <summary>
    /// Money given as reward for achievement
    /// </summary>
    [SerializeField]
    public int rewardMoney;

    /// <summary>
    /// Main datas for achievement state
    /// </summary>
    public AchievementSaveData info;

    /// <summary>
    /// How many times the action must be performed
    /// </summary>
    [SerializeField, Tooltip("Сколько раз нужно выполнить действие")]
    protected int requireActionCount;

    public int RequireActionCount => requireActionCount;

    /// <summary>
    /// Invoke achievement completed
    /// </summary>
    protected void AchievementCompleted(Achievement achievement)
    {
        if (Completed != null)
            Completed(achievement);
    }

    /// <summary>
    /// Show achievement
    /// </summary>
    public virtual void ApplyRewardForAchievement()
    {
        if (Completed != null)
            Completed(this);
    }

    /// <summary>
    /// Start achievement listen event
    /// </summary>
    public virtual void Listen()
    {
    }

    /// <summary>
    /// Unlitsen
    /// </summary>
    public virtual void Unlisten()
    {
    }

    /// <summary>
    /// Achievement data container
    /// </summary>
    [Serializable]
    public class AchievementSaveData
    {
        [SerializeField]
        private bool completed;
        [SerializeField]
        private int value;
        [SerializeField]
        private bool giveRewardToPlayer;

        public AchievementSaveData()
        {
        }

        public AchievementSaveData(bool completed, int value, bool giveRewardToPlayer)
        {
            this.completed = completed;
            this.value = value;
            this.giveRewardToPlayer = giveRewardToPlayer;
        }

        public bool Completed { get => completed; set => completed = value; }
        public int Value { get => value; set => this.value = value; }
        public bool GiveRewardToPlayer { get => giveRewardToPlayer; set => giveRewardToPlayer = value; }
    }
}
