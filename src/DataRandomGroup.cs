using System.Collections.Generic;

[System.Serializable]
public class DataRandomGroup : DataCardGroup
{
    // 생성할 수 있는 카드 타입의 문자열
    public List<string> types = null;
    // 데이터 리스트
    public List<DataRandom> data = null;

    // 생성할 수 있는 카드 타입
    HashSet<eCardType> m_types = null;

    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// Names that fail to parse are silently dropped from the allowed set.
    /// </summary>
    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        // 생성할 수 있는 카드 타입 정리
        m_types = new HashSet<eCardType>();
        foreach(var v in types)
        {
            try
            {
                // 타입 스트링을 카드 타입으로 변환
                var cardType = (eCardType)System.Enum.Parse(typeof(eCardType), v, true);
                // 생성할 수 있는 카드에 추가
                m_types.Add(cardType);
            }
            catch{}
        }
    }

    /// <summary>
    /// 생성된 카드의 종류별 등장 비율
    /// </summary>
    /// <param name="group">스테이지의 그룹 번호</param>
    /// <returns>배열 인덱스는 eCardType을 따름</returns>
    public int[] GetDices(int group)
    {
        // The size must cover every eCardType value used as an index; types outside it are
        // ignored.
        int[] dices = new int[(int)eCardType.Count];
        for (int i = 0; i < dices.Length; ++i)
        {
            dices[i] = 0;
        }

        // 생성된 카드
        List<DataCard> cards = PickCards(group);
        foreach(var v in cards)
        {
            var r = v as DataRandom;
            int type = (int)r.SpawnType;
            if (0 <= type && type < dices.Length)
            {
                dices[type] += r.dice;
            }
        }

        return dices;
    }

    /// <summary>
    /// Every row's SpawnType must appear in the top-level types list.
    /// </summary>
    public override bool IsValid()
    {
        if (false == base.IsValid())
        {
            return false;
        }

        foreach( var card in data)
        {
            // 지정된 카드가 생성할 수 있는 카드에 포함되지 않는다면 실패
            if (false == m_types.Contains(card.SpawnType))
            {
                return false;
            }
        }

        return true;
    }
}
