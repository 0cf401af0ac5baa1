using UnityEngine;

/// <summary>
/// Regular monster card that builds all its stats from monster data and, when defeated, decides
/// what replaces it on the field. A non-boss monster may first spawn a trash card: there is a 1%
/// roll, plus a 35% roll when a boss was on the field at SetData time. Otherwise the monster picks
/// a weighted loot entry from its loot group and registers the first non-null card in it at its own
/// index. Boss subclasses skip the trash rolls through IsBoss.
/// </summary>
class CardMonster : CardBase
{
    protected DataLoader m_dataLoader;

    DataMonster m_data;
    /// <summary>
    /// Captured once in SetData and not refreshed later. It is true only when this monster is not
    /// itself a boss and the stage already held a boss card at that moment.
    /// </summary>
    bool m_bossExist;


    public CardMonster()
    {
    }


    protected override void Awake()
    {
        base.Awake();
        // Cached here for the loot table lookup in DecideLoot.
        m_dataLoader = m_stage.DataLoader;

        // 보스가 아직 없다
        m_bossExist = false;
    }


    protected override ICardView CreateView()
    {
        return gameObject.AddComponent<CardMonsterView>();
    }
    //! Initialize
    public override void SetData(DataCard data)
    {
        // 기본 정보 채우기
        m_data = data as DataMonster;
        Type = m_data.Type;

        HP = new CardStat(m_data.hp);
        Damage = new CardStat(m_data.damage);
        Armor = new CardStat(m_data.armor);
        // Monsters start with zero Block and Gold; the other stats come straight from the data.
        Block = new CardStat(0);
        Exp = new CardStat(m_data.exp);
        Gold = new CardStat(0);

        // 변경 내용 반영
        Data = m_data;

        // 보스 존재 체크
        m_bossExist = (Type != eCardType.Boss) && m_stage.Cards.HasType(eCardType.Boss);

        NotifyDataChange();
    }

    //! 보스의 경우 override!
    protected virtual bool IsBoss()
    {
        return false;
    }
    //! IAction
    //! 몬스터 처치 => 보상 결정
    public override void DecideLoot()
    {
        bool isTrash = false;

        // Bosses skip both trash rolls and go straight to the loot table. The rare roll uses an
        // upper-exclusive range of 100, so only 0 out of 0–99 hits, a 1-in-100 chance.
        if (!IsBoss())
        {
            // 청소 도구
            {
                // [확률: 1%] 트래시 생성
                bool isRareTrash = (UnityEngine.Random.Range(0, 100) == 0);

                // [확률: (보스가 필드에 존재할 때) 35%] 트래시 생성
                bool isBossTrash = false;
                if (m_bossExist)
                {
                    // Besides the flag set in SetData, this live search must also find a boss, so
                    // a boss no longer in the scene turns off the 35% roll.
                    CardBoss boss = GameObject.FindObjectOfType<CardBoss>();
                    if (boss != null)
                    {
                        int MAX = 10000;
                        // A roll in 0–9999 below the 35% cut gives about a 35% chance.
                        isBossTrash = (Random.Range(0, MAX) < (int)(MAX * 0.35f));
                    }
                }

                if (isRareTrash || isBossTrash)
                {
                    // Trash is registered only when the trash table returns data. If Any returns
                    // null, isTrash stays false and normal loot is still picked.
                    DataTrash data = m_stage.DataLoader.Trashes.Any();
                    if (data != null)
                    {
                        // The replacement card takes this monster's own field index.
                        m_stage.Cards.Register(Index, data);
                        isTrash = true;
                    }
                }
            }
        }

        // 트래시가 생성되었다면 다른 보상은 무시합니다.
        if (!isTrash)
        {
            // Only the first non-null slot is registered, checked in the order blocker, heart,
            // weapon, shield, antidote, potion, gold. If every slot is null, nothing replaces the
            // card.
            LootResult result = m_dataLoader.Loots.PickRandom(m_data.loot_group);

            if (result.blocker != null)
            {
                m_stage.Cards.Register(Index, result.blocker);
            }
            else if (result.heart != null)
            {
                m_stage.Cards.Register(Index, result.heart);
            }
            else if (result.weapon != null)
            {
                m_stage.Cards.Register(Index, result.weapon);
            }
            else if (result.shield != null)
            {
                m_stage.Cards.Register(Index, result.shield);
            }
            else if (result.antidote != null)
            {
                m_stage.Cards.Register(Index, result.antidote);
            }
            else if (result.potion != null)
            {
                m_stage.Cards.Register(Index, result.potion);
            }
            else if (result.gold != null)
            {
                m_stage.Cards.Register(Index, result.gold);
            }
        }


        // This runs whichever branch was taken, so the view refreshes even when no replacement was
        // registered.
        NotifyDataChange();
    }
}
