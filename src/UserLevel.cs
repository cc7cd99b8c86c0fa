using ProtoBuf;
using hawk;

/// <summary>
/// The user's progress (percent, 100 = complete) and lock state of one level at one difficulty.
/// </summary>
public class UserLevel : InfoBase
{
    public UserLevel(int typeId, int process, int difficulty, bool isUnlock)
    {
        this.typeId = typeId;
        this.process = process;
        this.difficulty = difficulty;
        this.IsUnlock = isUnlock;
    }

    public UserLevel(UserLevelInfo netInfo) : this(netInfo.typeId, netInfo.process, netInfo.difficulty, netInfo.IsUnlock)
    {
    }

    public void UnlockLevel(bool unlock)
    {
        IsUnlock = unlock;
    }

    /// <summary>
    /// Records a run; the best progress is kept.
    /// </summary>
    public void UpdateInfo(int typeId, int process, int difficulty)
    {
        this.typeId = typeId;
        this.difficulty = difficulty;
        this.process = System.Math.Max(this.process, process);
    }

    public override IExtensible ConvertData()
    {
        return new UserLevelInfo
        {
            typeId = this.typeId,
            process = this.process,
            difficulty = this.difficulty,
            IsUnlock = this.IsUnlock
        };
    }

    public int typeId;

    public int process;

    public int difficulty;

    public bool IsUnlock;
}
