/*
 * Loads every JSON table from Resources into typed data groups, cross-links them, and then serves
 * weighted random card picks. Load runs in dependency order: stages; texts and tooltips; skills
 * linked to tooltips; the loot table and each card group, with every card group linked to tooltips
 * as it loads; then loot entries linked to their item groups and heroes linked to skills. Cards
 * maps each loaded card type to its group and is filled only by LoadCard.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataLoader : MonoBehaviour
{
    public DataStageGroup Stages { get; private set; }

    public DataTextGroup Texts { get; private set; }
    public DataTooltipGroup Tooltips { get; private set; }

    public DataTrashGroup Trashes { get; private set; }

    public DataSkillGroup Skills { get; private set; }
    public DataLootGroup Loots { get; private set; }

    public Dictionary<eCardType, DataCardGroup> Cards { get; private set; }

    public void Load()
    {
        // 스테이지 데이터
        LoadStage("Json/_Stages");

        // 스킬
        {
            LoadText();
            // Tooltips must exist before Skills.Link below and before every LoadCard call, since
            // LoadCard links each card group to Tooltips.
            LoadTooltip();

            Skills = LoadGroup<DataSkillGroup>("Json/Skills");
            Skills.Link(Tooltips);
        }


        // 루팅
        {
            Loots = LoadGroup<DataLootGroup>("Json/Loots");

            DataGoldGroup golds = LoadCard<DataGoldGroup>(eCardType.Gold, "Json/Golds");
            DataHeroGroup heroes = LoadCard<DataHeroGroup>(eCardType.Hero, "Json/Heroes");
            DataMonsterGroup monsters = LoadCard<DataMonsterGroup>(eCardType.Monster, "Json/Monsters");
            DataBossGroup bosses = LoadCard<DataBossGroup>(eCardType.Boss, "Json/Bosses");
            DataPotionGroup potions = LoadCard<DataPotionGroup>(eCardType.Potion, "Json/Potions");
            DataPoisonGroup poisons = LoadCard<DataPoisonGroup>(eCardType.Poison, "Json/Poisons");
            DataShieldGroup shields = LoadCard<DataShieldGroup>(eCardType.Shield, "Json/Shields");
            DataWeaponGroup weapons = LoadCard<DataWeaponGroup>(eCardType.Weapon, "Json/Weapons");
            DataHeartGroup hearts = LoadCard<DataHeartGroup>(eCardType.Heart, "Json/Hearts");
            DataRandomGroup randoms = LoadCard<DataRandomGroup>(eCardType.Random, "Json/Randoms");
            DataAntidoteGroup antidotes = LoadCard<DataAntidoteGroup>(eCardType.Antidote, "Json/Antidote");
            DataBlockerGroup blockers = LoadCard<DataBlockerGroup>(eCardType.Blocker, "Json/Blocker");

            // Linking runs after all item groups load because each Link fills every loot entry
            // with the cards matching its group numbers.
            Loots.Link(golds);
            Loots.Link(weapons);
            Loots.Link(shields);
            Loots.Link(hearts);
            Loots.Link(potions);
            Loots.Link(antidotes);
            Loots.Link(blockers);

            // 쓰레기
            Trashes = LoadCard<DataTrashGroup>(eCardType.Trash, "Json/Trashes");

            // 링크
            heroes.Link(Skills);
        }

        // Logs each card type registered by LoadCard, Trash included.
        foreach (var pair in Cards)
        {
            var type = pair.Key;

            Debug.Log(string.Format("Valid Check {0}", type.ToString()));
        }
    }

    public void LoadText()
    {
        string path = DataTextGroup.GetPath(GlobalConfig.Language);
        Texts = LoadGroup<DataTextGroup>(path);
    }
    public void LoadTooltip()
    {
        string path = DataTooltipGroup.GetPath(GlobalConfig.Language);
        Tooltips = LoadGroup<DataTooltipGroup>(path);
    }

    void LoadStage(string path)
    {
        Debug.Log(path);

        // Resources.Load returns null for a missing asset, and this method has no try block, so a
        // missing or malformed stage file throws out of Load.
        TextAsset textAsset = Resources.Load<TextAsset>(path);

        Stages = JsonUtility.FromJson<DataStageGroup>(textAsset.text);
        Stages.PostSerialize();
    }

    T LoadGroup<T>(string path) where T : IDataGroup
    {
        Debug.Log(path);

        TextAsset textAsset = Resources.Load<TextAsset>(path);

        T group = default(T);
        try
        {
            // A parse exception is logged with the path instead of propagating.
            group = JsonUtility.FromJson<T>(textAsset.text);
        }
        catch(System.Exception e)
        {
            Debug.Log(string.Format("- Json {0} error : {1}", path, e.ToString()));
        }
        group.PostSerialize();

        return group;
    }

    T LoadCard<T>(eCardType type, string path) where T : DataCardGroup
    {
        // Cards is created by the first LoadCard call.
        if (Cards == null)
        {
            Cards = new Dictionary<eCardType, DataCardGroup>();
        }

        Debug.Log(path);

        TextAsset textAsset = Resources.Load<TextAsset>(path);

        T group = null;
        try
        {
            group = JsonUtility.FromJson<T>(textAsset.text);
        }
        catch(System.Exception e)
        {
            Debug.Log(string.Format("- Json {0} error : {1}", path, e.ToString()));
        }
        group.PostSerialize(type);
        group.Link(Tooltips);

        // Dictionary.Add throws if the same card type is loaded twice.
        Cards.Add(type, group);

        return group;
    }

    public DataCard PickRandom(int group, eCardType type) 
    {
        // The type must have been passed to LoadCard; the indexer throws KeyNotFoundException for
        // any other key.
        return Cards[type].PickRandom(group);
    }
    public DataCard PickRandom(int level, Dictionary<eCardType, int> waiting)
    {
        // The stage for this level weights the card type, and the level is then reused as the
        // group number inside that type's card group.
        var stage = Stages.Get(level);
        var type = stage.PickRandom(waiting);

        return PickRandom(level, type);
    }

    public DataHero PickHero(int id)
    {
        // List.Find returns null when no hero has the id.
        var heroes = Cards[eCardType.Hero] as DataHeroGroup;
        return heroes.data.Find(x => x.id == id);
    }
}
