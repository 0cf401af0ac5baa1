using System.Collections.Generic;




/// <summary>
/// Counts a buff down by turns. The first OnTurnChanged only starts it; later calls tick it.
/// </summary>
public abstract class BuffBase : IBuff
{
    public abstract eBuffType Type { get; }
    public int TotalDuration { get; private set; }
    public int RemainDuration { get; private set; }

    public abstract int DisplayNumber { get; protected set; }
    public ICard Target { get; private set; }


    //! 디버프가 시작되는 첫 턴에 1회 호출됨
    protected abstract void BuffImpl();

    private bool m_started;


    /// <summary>
    /// Total and remaining duration both start at turn. Only RemainDuration changes afterward.
    /// </summary>
    public BuffBase(int turn, ICard target)
    {
        TotalDuration = turn;
        RemainDuration = turn;
        Target = target;

        m_started = false;
    }


    public bool IsExpired()
    {
        return RemainDuration <= 0;
    }
    //! NOTICE: Finder 또는 StageTurn에서 StageMain을 거쳐 호출해주고 있다.
    public void OnTurnChanged()
    {
        // 새로운 턴 시작
        if (!m_started)
        {
            // The turn the buff is applied gives no effect and no countdown.
            m_started = true;
        }
        else // 이미 시작했다. 1턴 감소
        {
            // Postfix decrement compares the old value. Example: turn 2 ticks the effect on the
            // 2nd and 3rd calls. After that RemainDuration goes 0, -1 … with no effect.
            if (0 < RemainDuration--)
            {
                // 남은 지속시간이 있으면 효과 적용
                BuffImpl();
            }
        }
    }
}


//! 매턴 독 데미지를 수행합니다.
public class BuffPoison : BuffBase
{
    public override eBuffType Type { get { return eBuffType.Poison; } }
    public int TickDamage { get; private set; }

    public override int DisplayNumber { get; protected set; }


    public BuffPoison(int turn, ICard target, int tickDamage) :
        base(turn, target)
    {
        TickDamage = tickDamage;
        DisplayNumber = tickDamage;
    }


    protected override void BuffImpl()
    {
        // Tick damage is taken straight off HP. Armor is not consulted here.
        Target.HP.Remove(TickDamage);
        Target.NotifyDataChange();
    }
}
