/*
 * Builds the board's cards: it picks card data, scales it by stage balance, instantiates the
 * shared card prefab under the play panel, adds the component for the card type, and sets up the
 * card's view and click listener. CreateCards fills the grid row by row, and every CreateCard
 * overload ends in the DataCard one. Per-type spawned and waiting counters and the turns of the
 * last boss spawn and death are updated on each creation. PickCardData and ChangeBalance read them
 * to steer later picks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardFactory {
    private CardFactoryInitParam m_initParam;
    private Stage m_stage;
    private PlayPanel m_playPanel;
    private CellCount m_count;
    private CardClickedDelegate m_onClicked;
    private Dictionary<eCardType, GameObject> m_prefabs;
    /// <summary>
    /// Cards of each type created since construction or the last Reset; nothing here decrements it.
    /// </summary>
    private Dictionary<eCardType, int> m_spawned;
    /// <summary>
    /// Per type, the number of cards created since the last card of that type; it is handed to the
    /// loader for ordinary picks.
    /// </summary>
    private Dictionary<eCardType, int> m_waiting;
    private int m_prevBossSpawnTurn;
    private int m_prevBossDeadTurn;

    public CardFactory(CardFactoryInitParam param) {
        m_initParam = param;
        m_stage = param.stage;
        m_playPanel = param.playPanel;
        m_count = param.count;
        m_onClicked = param.onClicked;
        m_prefabs = new Dictionary<eCardType, GameObject>();
        m_prevBossSpawnTurn = 0;
        m_prevBossDeadTurn = 0;

        // SetAllDictionary assigns a new dictionary through ref, so these calls create the
        // counters, with every type from Start up to Count at 0.
        SetAllDictionary(ref m_spawned, 0);
        SetAllDictionary(ref m_waiting, 0);
        Init();
    }

    private void Init() {
        var prefab = Resources.Load<GameObject>("Prefabs/Main/Card/CardPrefab");
        // Every card type, None included, uses the same card prefab.
        for (int i = 0; i < (int)eCardType.Count; ++i) {
            var type = (eCardType)i;
            m_prefabs.Add(type, prefab);
        }
    }

    public List<ICard> CreateCards() {
        var ret = new List<ICard>();
        // Integer division picks the hero cell: a 5x5 grid and a 4x4 grid both put it at (2,2).
        // Each pick already sees the counters updated by the cards made before it.
        for (int row = 0; row < m_count.row; ++row) {
            for (int col = 0; col < m_count.col; ++col) {
                var index = new CellIndex(row, col);
                var isRow = (index.row == m_count.row / 2);
                var isCol = (index.col == m_count.col / 2);
                var isHeroIndex = isRow && isCol;
                var data = PickCardData(isHeroIndex);
                var card = CreateCard(index, data, visible: true);
                ret.Add(card);
            }
        }
        return ret;
    }

    public ICard CreateCard(CellIndex index, eCardType type, bool visible) {
        var loader = m_initParam.dataLoader;
        var data = loader.PickRandom(m_stage.Level, type);
        return CreateCard(index, data, visible);
    }

    public ICard CreateCard(CellIndex index, bool visible) {
        var data = PickCardData(false);
        return CreateCard(index, data, visible);
    }

    public ICard CreateCard(CellIndex index, DataCard dataIn, bool visible) {
        var data = ChangeBalance(dataIn);
        Debug.Log(string.Format("Create card {0}", data.Type));
        var prefab = FindPrefab(data.Type);
        var obj = Object.Instantiate(prefab);
        obj.transform.SetParent(m_playPanel.transform);

        var comp = CreateCellComponent(obj, data.Type);
        comp.SetIndex(index);
        comp.SetData(data);

        // 스킬은 Component 추가후에 초기화 해야됨.
        comp.InitSkills();

        var trans = comp.GameObject.transform as RectTransform;
        var cellSize = m_playPanel.CellSize;
        // With Offset (10,20), CellSize (100,100) and pivot (0.5,0.5), start is (60,70), the first
        // cell's pivot point; interval adds the inner margin to space the cells.
        var start = m_playPanel.Offset + (m_playPanel.CellSize * trans.pivot);

        var param = new CardViewCreationParam();
        param.card = comp;
        param.cellCount = m_count;
        param.start = start;
        param.size = cellSize;
        param.interval = m_playPanel.CellSize + (Vector2)m_playPanel.InnerMargin;
        param.visible = visible;
        comp.View.Initialize(param);
		comp.View.AddClickedListener(m_onClicked);

        // Each type's waiting count rises by one and the created type's drops to 0: from zeros,
        // creating Monster, Potion, Monster leaves Monster at 0, Potion at 1 and the others at 3.
        // comp.Type must be a key from Start to Count, or the indexer throws.
        AddDictionary(ref m_spawned, comp.Type, 1);
        AddAllDictionary(ref m_waiting, 1);
        SetDictionary(ref m_waiting, comp.Type, 0);
        if (data.Type == eCardType.Boss) {
            m_prevBossSpawnTurn = m_stage.Turn;
        }
        return comp;
    }

    /// <summary>
    /// Past the last defined level, steps are StageTurn / last.turn. Otherwise, while the boss
    /// spawn turn exceeds the death turn, steps count from the spawn: after_boss.turn 5, a boss
    /// spawned on turn 12 and now turn 23 give 2. A balance turn of 0 or less leaves 0 steps, and
    /// the original is returned.
    /// </summary>
    private DataCard ChangeBalance(DataCard original) {
        var stage = m_stage.DataLoader.Stages;
        DataStageBalance balance = null;
        var count = 0;
        var lastLevel = m_stage.DataLoader.Stages.GetLastLevel();
        if (lastLevel < m_stage.Level) {
            balance = stage.last;
            if (0 < balance.turn) {
                count = (m_stage.StageTurn / balance.turn);
            }

        } else if (0 < m_prevBossSpawnTurn - m_prevBossDeadTurn) {
            balance = stage.after_boss;
            if (0 < balance.turn) {
                count = (m_stage.Turn - m_prevBossSpawnTurn) / balance.turn;
            }
        }

        if (0 < count) {
            // Only monster and poison data are scaled, on a new object filled from the original,
            // so the data passed in keeps its values.
            var m = original as DataMonster;
            var p = original as DataPoison;
            if (m != null) {
                var monster = new DataMonster();
                original.Fill(monster);
                monster.hp += count * balance.monster_hp_inc;
                monster.damage += count * balance.monster_damage_inc;
                monster.exp += count * balance.monster_exp_inc;
                return monster;
            } else if (p != null) {
                var poison = new DataPoison();
                original.Fill(poison);
                poison.duration += count * balance.poison_turn_inc;
                return poison;
            }
        }
        return original;
    }

    /// <summary>
    /// Any type not listed, None among them, returns null, which CreateCard dereferences at once.
    /// </summary>
    private ICard CreateCellComponent(GameObject obj, eCardType type) {
        switch (type) {
            case eCardType.Hero: return obj.AddComponent<CardHero>();
            case eCardType.Monster: return obj.AddComponent<CardMonster>();
            case eCardType.Boss: return obj.AddComponent<CardBoss>();
            case eCardType.Potion: return obj.AddComponent<CardPotion>();
            case eCardType.Poison: return obj.AddComponent<CardPoison>();
            case eCardType.Antidote: return obj.AddComponent<CardAntidote>();
            case eCardType.Weapon: return obj.AddComponent<CardWeapon>();
            case eCardType.Shield: return obj.AddComponent<CardShield>();
            case eCardType.Heart: return obj.AddComponent<CardHeart>();
            case eCardType.Random: return obj.AddComponent<CardRandom>();
            case eCardType.Gold: return obj.AddComponent<CardGold>();
            case eCardType.Blocker: return obj.AddComponent<CardBlocker>();
            case eCardType.Trash: return obj.AddComponent<CardTrash>();
        }
        return null;
    }

    private void SetAllDictionary(ref Dictionary<eCardType, int> dic, int value) {
        dic = new Dictionary<eCardType, int>();
        for (int i = (int)eCardType.Start; i < (int)eCardType.Count; ++i) {
            dic[(eCardType)i] = value;
        }
    }

    private void AddAllDictionary(ref Dictionary<eCardType, int> dic, int value) {
        for (int i = (int)eCardType.Start; i < (int)eCardType.Count; ++i) {
            dic[(eCardType)i] += value;
        }
    }

    private void AddDictionary(ref Dictionary<eCardType, int> dic, eCardType type, int value) {
        dic[type] += value;
    }

    private void SetDictionary(ref Dictionary<eCardType, int> dic, eCardType type, int value) {
        dic[type] = value;
    }

    public void Reset() {
        SetAllDictionary(ref m_spawned, 0);
        SetAllDictionary(ref m_waiting, 0);
        m_prevBossDeadTurn = 0;
    }

    /// <summary>
    /// A death on turn 30 with boss_turn 20 lets PickCardData offer the next boss from turn 50. It
    /// also ends after-boss scaling once the death turn reaches the spawn turn.
    /// </summary>
    public void OnBossDead(int turn) {
        m_prevBossDeadTurn = turn;
    }

    private GameObject FindPrefab(eCardType type) {
        GameObject ret = null;
        if (m_prefabs.TryGetValue(type, out ret)) {
            return ret;
        }
        return null;
    }

    private DataCard PickCardData(bool hero) {
        var level = m_stage.Level;
        var turn = m_stage.Turn;
        var dataLoader = m_initParam.dataLoader;
        var stage = m_stage.Data;

        if (hero) {
            return dataLoader.PickHero(GameInstance.HeroID);
        }

        // 보스가 나와있지 않고 보스가 나올 수 있는 턴일때.
        if (!HasType(eCardType.Boss) && (m_prevBossDeadTurn + stage.boss_turn <= turn)) {
            // With no boss data for the level, the pick falls through to an ordinary card.
            var data = dataLoader.PickRandom(level, eCardType.Boss);
            if (data != null) {
                return data;
            }
        }
        return dataLoader.PickRandom(level, m_waiting);
    }

    private bool HasType(eCardType type) {
        int ret = 0;
        if (m_spawned.TryGetValue(type, out ret)) {
            return (0 < ret);
        }
        return false;
    }
}
