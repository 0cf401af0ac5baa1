/*
 * Runs one play session on a grid of cards. StageProps holds level, turn, exp and gold, with
 * change events. StageCards owns the live cards, the hero, and a registry of card data waiting to
 * be swapped in at given cells. Stage wires these up in Awake. Each card click goes through
 * OnCellClicked into either a contact (skills, exp, possibly a move) or a loot (the hero steps
 * onto the cell), which builds a move list for CardMove. Once the moves land, a coroutine swaps in
 * registered cards, fills empty cells and checks for the hero's death.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//
// ステージそのものを表した静的なデータ
//
public class StageProps {
    public int Level { get; private set; }
    public int Turn { get; private set; }
    public int Exp { get; private set; }
    public int Gold { get; private set; }
    public int StageTurn { get; private set; }

    public StageLevelChangedDelegete OnLevelChanged { get; set; }
    public StageTurnChangedDelegate OnTurnChanged { get; set; }
    public StageExpChangedDelegate OnExpChanged { get; set; }
    public StageGoldChangedDelegate OnGoldChanged { get; set; }

    public StageProps() {
        // -1 differs from every value Start sets, so each setter's equality check passes and all
        // five values get assigned.
        Level = -1;
        Turn = -1;
        Exp = -1;
        Gold = -1;
        StageTurn = -1;
    }

    public void Start() {
        SetLevel(1);
        SetTurn(1);
        SetExp(0);
        SetGold(0);
        SetStageTurn(0);
    }

    /// <summary>
    /// Drops every handler. Restart calls this before Start, so listeners from a previous run are
    /// neither kept nor called for the reset values.
    /// </summary>
    public void Stop() {
        OnLevelChanged = null;
        OnTurnChanged = null;
        OnExpChanged = null;
        OnGoldChanged = null;
    }

    public void AddLevel(int amount) {
        SetLevel(Level + amount);
    }

    /// <summary>
    /// Handlers run only on a real change: setting the same level twice fires once.
    /// </summary>
    public void SetLevel(int level) {
        if (Level == level) {
            return;
        }

        Level = level;

        if (null != OnLevelChanged) {
            OnLevelChanged.Invoke(level);
        }
    }

    public void AddTurn(int amount) {
        SetTurn(Turn + amount);
    }

    public void SetTurn(int turn) {
        if (Turn == turn) {
            return;
        }
        Turn = turn;

        if (null != OnTurnChanged) {
            OnTurnChanged.Invoke(turn);
        }
    }

    public void AddStageTurn(int amount) {
        SetStageTurn(StageTurn + amount);
    }

    /// <summary>
    /// Unlike the other setters, this one has no equality check and no event.
    /// </summary>
    public void SetStageTurn(int turn) {
        StageTurn = turn;
    }

    public void AddExp(int amount) {
        SetExp(Exp + amount);
    }

    public void SetExp(int exp) {
        if (Exp == exp) {
            return;
        }

        Exp = exp;

        if (null != OnExpChanged) {
            OnExpChanged.Invoke(exp);
        }
    }

    public void AddGold(int amount) {
        SetGold(Gold + amount);
    }

    /// <summary>
    /// Refuses rather than going below zero. With 5 gold, SubGold(7) returns false and leaves 5,
    /// while SubGold(5) leaves 0 and fires the gold event.
    /// </summary>
    public bool SubGold(int amount) {
        if (amount <= Gold) {
            SetGold(Gold - amount);
            return true;
        }

        return false;
    }

    public void SetGold(int gold) {
        if (Gold == gold) {
            return;
        }
        Gold = gold;

        if (null != OnGoldChanged) {
            OnGoldChanged.Invoke(gold);
        }
    }
}

public class StageCards {
    Stage m_stage;
    CardFactory m_factory;
    public CellCount Count { get; private set; }
    public CellIndex MaxIndex { get; private set; }
    List<ICard> m_cards;
    /// <summary>
    /// Card data waiting to replace the card at a cell. ReplaceRegisteredCards applies and clears
    /// it, and ChangeRegisterdCardIndex re-keys it when cards move.
    /// </summary>
    Dictionary<CellIndex, DataCard> m_registered;

    public CardHero Hero { get; private set; }

    public StageCards(Stage stage, CardFactory factory, CellCount count) {
        Count = count;
        // Highest row and column; GetEmptyCards and GetEdgeFlag treat cells from 0 up to this,
        // inclusive, as the board.
        MaxIndex = new CellIndex(count) - 1;
        Hero = null;
        m_stage = stage;
        m_factory = factory;
        m_cards = new List<ICard>();
        m_registered = new Dictionary<CellIndex, DataCard>();
    }

    /// <summary>
    /// Rebuilds the board from the factory and clears pending registrations. Reorder reads Hero, so
    /// the created cards need to include a hero.
    /// </summary>
    public void Start() {
        m_factory.Reset();
        m_cards = m_factory.CreateCards();
        m_registered = new Dictionary<CellIndex, DataCard>();

        // The first hero-type card found becomes Hero.
        foreach (var i in m_cards) {
            if (eCardType.Hero == i.Type) {
                Hero = i as CardHero;
                break;
            }
        }

        Reorder();
    }

    public void ResetFactory() {
        m_factory.Reset();
    }

    public bool HasType(eCardType type) {
        if (null == m_cards) {
            return false;
        }

        foreach (var i in m_cards) {
            if (i.Type == type) {
                return true;
            }
        }

        return false;
    }

    public void RemoveCards() {
        // Iterates over a copy because RemoveCard removes from m_cards, and changing a List during
        // foreach throws.
        var removeList = new List<ICard>(m_cards);

        foreach (var i in removeList) {
            RemoveCard(i);
        }
    }

    public void RemoveCard(CellIndex index) {
        var card = GetCard(index);
        if (null != card) {
            RemoveCard(card);
        }
    }

    public void RemoveCard(ICard card) {
        // Compared by GameObject, so the cached hero is cleared when its card is removed.
        if (Hero != null && Hero.gameObject == card.GameObject) {
            Hero = null;
        }

        if (card is CardBoss) {
            m_factory.OnBossDead(m_stage.Turn);
        }

        m_cards.Remove(card);
        // DestroyImmediate destroys the object now rather than at the end of the frame.
        GameObject.DestroyImmediate(card.GameObject);
    }

    public void ForEach(CardForEachDelegate function) {
        foreach (var i in m_cards) {
            function(i);
        }
    }

    public bool Any(CardAnyDelegate function) {
        foreach (var i in m_cards) {
            if (function(i)) {
                return true;
            }
        }

        return false;
    }

    public void CreateEmptyCards() {
        var emptyCards = GetEmptyCards();
        foreach (var i in emptyCards) {
            var card = m_factory.CreateCard(i, false);
            m_cards.Add(card);
        }

        Reorder();
    }

    public void ReplaceRegisteredCards() {
        // Each registered cell loses whatever card is there and gets a new hidden card built from
        // the stored data; CoroutineAfterMove later shows it.
        foreach (var pair in m_registered) {
            var index = pair.Key;
            var data = pair.Value;

            RemoveCard(index);

            var card = m_factory.CreateCard(index, data, false);
            m_cards.Add(card);
        }

        m_registered.Clear();

        Reorder();
    }

    public void ChangeRegisterdCardIndex(List<KeyValuePair<CellIndex, CellIndex>> fromTo) {
        // Moves are collected first and added back afterwards, so a chain from A to B and B to C
        // works. Adding B while B's old entry was still in the dictionary would throw on the
        // duplicate key.
        Dictionary<CellIndex, DataCard> changed = new Dictionary<CellIndex, DataCard>();

        foreach (var pair in fromTo) {
            var from = pair.Key;
            var to = pair.Value;

            DataCard data = null;
            if (m_registered.TryGetValue(from, out data)) {
                m_registered.Remove(from);
                changed.Add(to, data);
            }
        }

        foreach (var pair in changed) {
            m_registered.Add(pair.Key, pair.Value);
        }
    }

    public ICard CreateCard(CellIndex index, bool visible) {
        var card = m_factory.CreateCard(index, visible);
        m_cards.Add(card);
        Reorder();
        return card;
    }

    public ICard CreateCard(eCardType type, CellIndex index, bool visible) {
        var card = m_factory.CreateCard(index, type, visible);
        m_cards.Add(card);
        Reorder();
        return card;
    }

    public void Register(CellIndex index, DataCard data) {
        // A second registration for the same cell overwrites the first.
        m_registered[index] = data;
    }

    /// <summary>
    /// In Unity UI the last sibling is drawn on top, which keeps the hero above the other cards.
    /// </summary>
    void Reorder() {
        // 常に勇者は最後に
        Hero.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Lists every cell from (0,0) to MaxIndex, then drops each cell a card occupies; what remains
    /// are the cells with no card.
    /// </summary>
    CellIndex[] GetEmptyCards() {
        var emptyCards = new List<CellIndex>();
        for (int r=0; r<=MaxIndex.row; ++r) {
            for (int c=0; c<=MaxIndex.col; ++c) {
                emptyCards.Add(new CellIndex(r, c));
            }
        }

        foreach (var i in m_cards) {
            emptyCards.Remove(i.Index);
        }

        return emptyCards.ToArray();
    }

    // 指定したセルのカードを返す
    public ICard GetCard(CellIndex cell) {
        // Linear scan that returns the first card at the cell, or null when the cell is empty.
        foreach (var i in m_cards) {
            if (i.Index == cell) {
                return i;
            }
        }

        return null;
    }
    
    // 方向を指定して、指定した範囲のカードを返す
    // cell : 指定したセル
    // dir : 方向
    public ICard[] GetCards(CellIndex from, CellIndex to, CellIndex dir) {
        var retval = new List<ICard>();

        // Example: from (2,1) to (2,4) gives a difference along one row, and its unit direction
        // must equal dir. A from equal to to always passes.
        var diff = to - from;
        if (false == diff.IsZero() && diff.UnitDirection() != dir) {
            // 範囲指定の等や向きが指定したベクトルと
            // 異なるなら、リクエストに答えられないので、
            // 空のリストを返す
            return retval.ToArray();
        }

        var minRow = Mathf.Min(from.row, to.row);
        var maxRow = Mathf.Max(from.row, to.row);

        var minCol = Mathf.Min(from.col, to.col);
        var maxCol = Mathf.Max(from.col, to.col);

        // Cards come back row by row, lowest row and column first, whatever dir is. Cells without
        // a card, including any past the grid edge, are skipped.
        for (int r=minRow; r<=maxRow; ++r)  {
            for (int c=minCol; c<=maxCol; ++c) {
                var index = new CellIndex(r, c);
                var card = m_cards.Find(x => x.Index == index);
                if (null != card) {
                    retval.Add(card);
                }
            }
        }

        return retval.ToArray();
    }

    /// <summary>
    /// Scans the row from startCol to endCol (both inclusive) and returns null entries for empty
    /// cells.
    /// </summary>
    public ICard[] GetCardsInRow(int row, int startCol, int endCol) {
        var retval = new List<ICard>();
        for (int c=startCol; c<=endCol; ++c) {
            var cell = new CellIndex(row, c);
            var card = GetCard(cell);
            retval.Add(card);
        }

        return retval.ToArray();
    }


    /// <summary>
    /// Scans the column from startRow to endRow (both inclusive) and returns null entries for empty
    /// cells.
    /// </summary>
    public ICard[] GetCardsInCol(int col, int startRow, int endRow) {
        var retval = new List<ICard>();
        for (int r=startRow; r<=endRow; ++r) {
            var cell = new CellIndex(r, col);
            var card = GetCard(cell);
            retval.Add(card);
        }

        return retval.ToArray();
    }
}

public class Stage : MonoBehaviour {
    ScorePanel m_scorePanel;
    PlayPanel m_playPanel;
    SkillPanel m_skillPanel;

    MainDialog m_mainDialog;
    SelectMode m_selectMode;

    /// <summary>
    /// Cached from Cards.Hero on each Restart.
    /// </summary>
    CardHero m_hero;
    /// <summary>
    /// True while CoroutineAfterMove runs; OnCellClicked refuses clicks during that time.
    /// </summary>
    bool m_coroutine;
    /// <summary>
    /// Set when the finish sequence starts, so it starts only once per run.
    /// </summary>
    bool m_finished;

    /// <summary>
    /// Delay in seconds after a move before registered cards are swapped in and empty cells filled.
    /// </summary>
    public float NewCellShowSec = 0.1f;
    public float HeroCellMoveDuration = 0.1f;

    public StageProps Props { get; private set; }
    public DataLoader DataLoader { get; private set; }
    public StageCards Cards { get; private set; }

    public CardMove Move { get; private set; }

    public DataStage Data { 
        // Stage data for the current level, looked up again on each read.
        get { return this.DataLoader.Stages.Get(Level); }
    }
    // ステージ数
    public int Level { 
        get { return Props.Level; }
    }

    public int Turn { 
        get { return Props.Turn; }
    }

    public int StageTurn { 
        get { return Props.StageTurn; }
    }

    void Awake() {
        Props = new StageProps();

        // DataLoaderを先にロードしておかい
        // ビルド後にScriptableObjectがロードされないことがある
        this.DataLoader = GameObject.FindObjectOfType<DataLoader>();
        this.DataLoader.Load();

        m_scorePanel = GameObject.FindObjectOfType<ScorePanel>();
        m_playPanel = GameObject.FindObjectOfType<PlayPanel>();
        m_skillPanel = GameObject.FindObjectOfType<SkillPanel>();
        m_mainDialog = UIUtil.FindDialog<MainDialog>();
        m_mainDialog.SetTexts(this.DataLoader.Texts);
        m_selectMode = GameObject.FindObjectOfType<SelectMode>();

        var cellSize = GameInstance.GetGameCellSize();

        // The factory receives OnCellClicked as its click callback.
        var param = new CardFactoryInitParam {
            stage = this,
            playPanel = m_playPanel,
            dataLoader = this.DataLoader,
            count = cellSize,
            onClicked = new CardClickedDelegate(OnCellClicked),
        };

        var factory = new CardFactory(param);

        // Cards and Move are built here, but the board is filled only in Restart, which Start
        // calls.
        Cards = new StageCards(this, factory, cellSize);
        Move = new CardMove(this);
        m_hero = null;
        m_coroutine = false;
    }

    void Start() {
        Restart();
    }

    public void Restart() {
        // Order matters: Stop drops old handlers, then Start resets the values with no listeners
        // attached, then the level handler is added. Since Start's level change fires nothing,
        // OnLevelChanged is called by hand at the end.
        Props.Stop();
        Props.Start();
        Props.OnLevelChanged += OnLevelChanged;
        m_scorePanel.Initialize(Props);

        // The old cards are destroyed before Start asks the factory for a new board.
        Cards.RemoveCards();
        Cards.Start();
        m_hero = Cards.Hero;
        m_skillPanel.SetHero(m_hero);

        m_coroutine = false;
        m_finished = false;
        GameInstance.Bonus = new RewardedVideoBonus();

        OnLevelChanged(Props.Level);
    }

    void OnLevelChanged(int level) {
        m_scorePanel.ChangeBackground(Data.TopSprite);
        m_playPanel.ChangeBackground(Data.MainSprite);
        
        // The factory is reset on every level change, including the manual call from Restart.
        Cards.ResetFactory();
    }

    void OnCellClicked(ICard target) {
        // 行動中なら何もしない
        // 主人公が行動中でなくても
        // ドロップした武器が何秒か後に
        // 行動できるので、ターンで管理しても
        // OK
        if (Move.Moving || m_hero.View.IsPlayAnimation() || m_coroutine) {
            Sound.Get().PlayMiss();
            return;
        }

        // 主人公が死んでいるなら何もしない
        // あるいはターゲットが空なら何もしない
        if (false == m_hero.IsAlive() || 0 < target.Block
            || (eCardState.Loot == target.State && false == m_hero.IsNeighbor(target))) {
            Sound.Get().PlayMiss();
            return;
        }

        // A normal card is contacted through skills and a loot card is picked up. A contact that
        // touched nothing returns before a turn is used.
        if (eCardState.Normal == target.State) {
            var result = OnNormalContact(m_hero, target);

            // 何にも触ってなかったら戻る
            if (eSkillContinue.None == result.type) {
                Sound.Get().PlayMiss();
                return;
            }

            OnPostNormalContact(result);
        }
        else if (eCardState.Loot == target.State) {
            OnLootContact(target);
        }

        GameService.UnlockAchievement(eAchievementType.FirstMove);

        // 何か触ったらターンを移す
        AddTurn();
    }

    /// <summary>
    /// Increments both Turn and StageTurn, and a dead hero starts the finish here.
    /// </summary>
    public void AddTurn() {
        Props.AddTurn(1);
        Props.AddStageTurn(1);

        if (IsFinished()) {
            ProcessFinish();
        }
    }

    SkillResult OnNormalContact(ICard attacker, ICard target) {
        if (false == attacker.IsAttackable(target)) {
            return SkillResult.None;
        }

        var attackerResult = SkillResult.Stop;
        var targetResult = SkillResult.Stop;

        // The side with the higher skill Priority acts first, and the other acts only if that
        // first result says Continue; ties go to the attacker. Example: with attacker priority 1
        // and target priority 3, the target's skill runs first.
        if (attacker.CurrentSkill.Priority < target.CurrentSkill.Priority) {
            targetResult = target.UseSkill(attacker);

            if (targetResult.type == eSkillContinue.Continue) {
                attackerResult = attacker.UseSkill(target);
            }
        }
        else {
            attackerResult = attacker.UseSkill(target);

            if (attackerResult.type == eSkillContinue.Continue) {
                targetResult = target.UseSkill(attacker);
            }
        }


        attacker.NotifyDataChange();

        if (attackerResult.targets.Count <= 0 && null != target) {
            // ランタンの弱体化などで、
            // 攻撃が失敗した場合、スキルが
            // targetsを作ってないことがあるので
            if (false == attackerResult.HasMove()) {
                // Adding the clicked target means OnPostNormalContact still checks it for death.
                attackerResult.targets.Add(target);
            }
        }

        foreach (var i in attackerResult.targets) {
            // 魔力0になってモンスターを移動させる時があるので
            // 最後に再度Dataのイベントを呼び出してUnregisterする
            i.NotifyDataChange();
        }

        m_selectMode.Reset();

        // Only the attacker's result is returned; it drives exp, loot and the hero's move.
        return attackerResult;
    }

    void OnPostNormalContact(SkillResult attackerResult) {
        foreach (var i in attackerResult.targets) {
            // Each dead target gives its Exp and turns into loot. If it is also destroyed, it is
            // picked up at once.
            if (false == i.IsAlive()) {
                Props.AddExp(i.Exp);

                i.ChangeState(eCardState.Loot);

                if (i.IsDestroyed()) {
                    OnLootContact(i);
                }
            }
        }

        bool isMove = attackerResult.HasMove();
        if (isMove) {
            // The requested cell is pulled back so the move stops before the first blocking card
            // in the way.
            var cellIndex = ClampIndex(m_hero.Index, attackerResult.index);
            var moveVector = cellIndex - m_hero.Index;
            var direction = moveVector.UnitDirection();

            var moveInfos = new List<CardMoveInfo>();

            // 主人公は一つ分だけ動かす
            var heroMove = Move.CreateCardMove(m_hero, moveVector, HeroCellMoveDuration);
            moveInfos.Add(heroMove);

            // 主人公を含めたそれ以外の列なら
            // 間のカードをずらす
            var from = m_hero.Index + direction;
            var to = cellIndex;
            var cards = Cards.GetCards(from, to, direction);
            var cardMoves = Move.Zip(cards, direction.Invert(), HeroCellMoveDuration);
            moveInfos.AddRange(cardMoves);

            Move.MoveCells(moveInfos.ToArray(), OnCellMoved);
        }
        else {
            // Without a move the after-move coroutine still runs, so replacements and refills
            // happen on every contact.
            OnCellMoved();
        }
    }

    void OnLootContact(ICard target) {
        var heroMoveOffset = target.Index - m_hero.Index;

        // Only loot exactly one unit step away is taken; any other offset does nothing.
        if (false == heroMoveOffset.IsUnit()) {
            return;
        }

        target.OnLoot();

        var moveInfos = new List<CardMoveInfo>();
        var heroMove = Move.CreateCardMove(m_hero, heroMoveOffset, HeroCellMoveDuration);
        moveInfos.Add(heroMove);

        // This runs before MoveCells, so m_hero.Index is still the hero's starting cell.
        var otherMoves = GetOtherMovesFromLoot(m_hero.Index, heroMoveOffset);
        moveInfos.AddRange(otherMoves);

        // The loot card is removed before the moves start, which frees the cell the hero moves
        // into.
        Cards.RemoveCard(target);

        Move.MoveCells(moveInfos.ToArray(), OnCellMoved);
    }

    // dirの反対側のカードを反対方向に移動する
    // targetが画面端の場合、両脇に10セルの範囲が
    // あるので注意したい。また、UVの周期が10ずつ
    // 進むため
    // |        |
    // |        |
    // |     *  |
    // |        |
    // |        |
    // 上記のように左上の位置から右上方向に
    // 中心移動する場合、下記のように動きます
    // 
    // |        |
    // |        |
    // |       *|
    // |        |
    // |        |
    //
    // しかし、両脇にあらかじめ画面移動先となる
    // カードは事前に生成しているため、下記のような
    // 動きになります
    // 
    // |        |
    // |       *|
    // |        |
    // |        |
    // | 左     |
    CardMoveInfo[] GetOtherMovesFromLoot(CellIndex heroFrom, CellIndex heroMoveOffset) {
        var direction = heroMoveOffset.UnitDirection();
        var fromEdges = GetEdgeFlag(heroFrom);
        var toEdges = GetEdgeFlag(heroFrom + heroMoveOffset);
        CardMoveInfo[] surroundMoveInfos = null;

        // 左右に画面があるならそこに
        // 開始終点を移動
        // 主人公の半分ずらす
        bool isSurrounded = false;
        if (EdgeFlag.None != fromEdges) {
            bool hasUp = EdgeFlag.HasUp(fromEdges);
            bool hasDown = EdgeFlag.HasDown(fromEdges);
            bool hasLeft = EdgeFlag.HasLeft(fromEdges);
            bool hasRight = EdgeFlag.HasRight(fromEdges);

            bool isUp = 0 < direction.row;
            bool isDown = direction.row < 0;

            bool isLeft = direction.col < 0;
            bool isRight = 0 < direction.col;

            // Pairs an edge with the move direction to choose the rotation sense used below.
            bool isVertical = (hasUp && isLeft) || (hasLeft && isDown) || (hasDown && isRight) || (hasRight && isUp);

            // 画面左右の場合、画面部分のセルまで考えると
            // Moveは0になるので、それを除外
            if ((fromEdges & toEdges) != fromEdges) {
                // Taken when the hero starts on an edge and the move leaves one of those edges;
                // the cards then come from the side. Example with MaxIndex (4,4): from (2,0),
                // flagged Left, moving +column to (2,1) clears Left, isVertical is false and
                // GetCW90 is used.
                var cw90 = isVertical ? direction.GetCCW90() : direction.GetCW90();
                surroundMoveInfos = GetOthersFromHero(cw90);
                isSurrounded = true;
            }
        }

        if (false == isSurrounded) {
            // Default case: the cards behind the hero move one step after it. The range runs from
            // the cell just behind the hero out by the grid's largest count in the opposite
            // direction, stopping before any blocking card. Example: hero at column 3 looting
            // column 4, so cards at columns 2, 1 and 0 move to 3, 2 and 1, and column 0 is left
            // for CreateEmptyCards.
            var from = m_hero.Index - direction;
            var to = m_hero.Index + direction.Invert() * Cards.Count.MaxAbsElement;
            to = ClampIndex(from, to);

            var cards = Cards.GetCards(from, to, direction.Invert());
            surroundMoveInfos = Move.Zip(cards, direction, HeroCellMoveDuration);
        }

        return surroundMoveInfos;
    }

    // 主人公の斜め方向にいるカードを、反対側にずらす
    // その際、UVはMaxCellCount分移動する。
    // なお、斜め方向に何かしらの障壁があるなら
    // 移動しない(主人公一人が離れて移動する)
    CardMoveInfo[] GetOthersFromHero(CellIndex dir) {
        // 主人公の横にあるカードを見つける
        var to = m_hero.Index + dir;

        // The card beside the hero on the turned side; if it has a block, no other card moves and
        // the hero moves alone.
        var front = Cards.GetCard(to);

        // 斜めに障壁があるなら移動しない
        if (0 < front.Block) {
            return new CardMoveInfo[0];
        }

        var cell = front.Index;
        // The line runs outward from that card and is clamped before any blocking card. Each card
        // in it moves one step back toward the hero's line.
        var endCell = cell + dir * Cards.Count.MaxAbsElement;
        endCell = ClampIndex(cell, endCell);

        var cards = Cards.GetCards(cell, endCell, dir);
        var moveInfos = Move.Zip(cards, dir.Invert(), HeroCellMoveDuration);
        return moveInfos;
    }

    /// <summary>
    /// Row 0 is the Down edge and the last row the Up edge. Example with MaxIndex (4,4): (0,4)
    /// gives Down|Right = 2|8 = 10, and an inner cell gives None.
    /// </summary>
    int GetEdgeFlag(CellIndex index) {
        int flag = EdgeFlag.None;

        if (index.row == 0) {
            flag |= EdgeFlag.Down;
        }

        if (index.row == Cards.MaxIndex.row) {
            flag |= EdgeFlag.Up;
        }

        if (index.col == 0) {
            flag |= EdgeFlag.Left;
        }

        if (index.col == Cards.MaxIndex.col) {
            flag |= EdgeFlag.Right;
        }

        return flag;
    }

    /// <summary>
    /// Walks from from toward to, first along rows, then along columns. If it meets a card with
    /// Block, the range ends on the cell before that card; with no block, to comes back unchanged.
    /// The walk includes from itself and relies on steps of direction landing exactly on to.
    /// Example: from (2,1) to (2,4) with a block at (2,3) gives (2,2).
    /// </summary>
    CellIndex ClampIndex(CellIndex from, CellIndex to) {
        var distance = to - from;
        var direction = distance.UnitDirection();

        if (0 != direction.row) {
            for (int r=from.row; true; r+= direction.row) {
                var index = new CellIndex(r, from.col);

                var front = Cards.GetCard(index);

                if (null != front && 0 < front.Block) {
                    to.row = r - direction.row;
                    break;
                }

                if (r == to.row) {
                    break;
                }
            }
        }

        if (0 != direction.col) {
            for (int c=from.col; true; c+= direction.col) {
                var index = new CellIndex(from.row, c);
                var front = Cards.GetCard(index);

                if (null != front && 0 < front.Block) {
                    to.col = c - direction.col;
                    break;
                }

                if (c == to.col) {
                    break;
                }
            }
        }

        return to;
    }

    /// <summary>
    /// The finish callback for every move group; it is also called directly when a contact has no
    /// move.
    /// </summary>
    void OnCellMoved() {
        StartCoroutine(CoroutineAfterMove());
    }

    IEnumerator CoroutineAfterMove() {
        m_coroutine = true;

        yield return new WaitForSeconds(NewCellShowSec);

        // Registered cells are filled first, so a registered cell left empty gets its stored card
        // and is not also given a new card by CreateEmptyCards.
        Cards.ReplaceRegisteredCards();
        Cards.CreateEmptyCards();

        // Cards created in this pass are hidden; each one is shown and starts its scale-in
        // animation.
        Cards.ForEach((card) => {
            if (false == card.View.IsVisible()) {
                card.View.SetVisible(true);
                card.View.StartScale();
            }
        });

        if (IsFinished()) {
            ProcessFinish();
        }

        m_coroutine = false;
    }

    public bool IsFinished() {
        return false == m_hero.IsAlive();
    }

    // A death is seen by AddTurn and again after the move; the finish starts once.
    void ProcessFinish() {
        if (m_finished) {
            return;
        }
        m_finished = true;
        StartCoroutine(CoroutineFinish());
    }

    IEnumerator CoroutineFinish() {
        // 動いているなら待つ
        yield return new WaitWhile(()=>m_hero.View.IsPlayAnimation());

        Sound.Get().PlayDead();

        // Every card view is disabled and its animation paused before the retry dialog opens.
        Cards.ForEach((card) => {
            card.View.SetEnable(false);
            card.View.PauseAnimation();
        });

        m_skillPanel.Enable(false);

        // The final Turn and Exp are sent to the game service as the turn count and the score.
        GameService.ReportTurn(Props.Turn);
        GameService.ReportScore(Props.Exp);

        m_mainDialog.SetRetry(this);
        m_mainDialog.Show();
    }
}
