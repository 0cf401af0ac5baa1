/*
 * Works out the grid layout for the play area: the panel size, one cell size that keeps the cell
 * prefab's aspect ratio, and the offset that centres the grid. Awake clears any existing children
 * and then sizes the panel before the cells, because the cell size is derived from the panel size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayPanel : MonoBehaviour
{
    public GameObject CellPrefab;
    public Vector2Int OuterMargin = new Vector2Int(10, 10);
    public Vector2Int InnerMargin = new Vector2Int(10, 10);

    private RectTransform m_transfom;

    public Vector2 PanelSize { get; private set; }
    public CellCount CellCount { get; private set; }
    public Vector2 CellSize { get; private set; }
    public Vector2 Offset { get; private set; }

    void Awake()
    {
        CellCount = GameInstance.GetGameCellSize();
        this.CellSize = Vector2.zero;
        this.Offset = Vector2.zero;

        m_transfom = this.transform as RectTransform;

        ClearAll();

        InitPanelSize();
        InitCellSize();
    }

    private void ClearAll()
    {
        GameObjectUtil.RemoveChildren(this);
    }

    private void InitPanelSize()
    {
        // The width comes from the parent's rect and the height from this panel's own rect.
        RectTransform rtCanvas = m_transfom.parent.transform as RectTransform;
        float w = rtCanvas.rect.width;
        float h = m_transfom.rect.height;
        this.PanelSize = new Vector2(w, h);
    }

    void InitCellSize()
    {
        // for inner margin
        Vector2Int innerCount = new Vector2Int(CellCount.col - 1, CellCount.row - 1);
        // Gaps sit only between cells, so each axis has one fewer gap than cells. Four cells with
        // a 10 px margin give 30 px of gaps.
        Vector2 innerMargin = (Vector2)(innerCount * this.InnerMargin);

        // for outer margin
        Vector2 outerMargin = (Vector2)(this.OuterMargin * 2);

        // calculate with margin
        Vector2 remainSize = this.PanelSize - innerMargin - outerMargin;

        // cell size
        Vector2 loadedPrefabSize = GetCellPrefabSize();

        this.CellSize = remainSize / (Vector2)CellCount;
        float ratioW = this.CellSize.x / loadedPrefabSize.x;
        float ratioH = this.CellSize.y / loadedPrefabSize.y;
        // Scaling the prefab size by the smaller ratio keeps its aspect and fits both axes. For a
        // 4x4 grid in a 410x650 panel with 10 px margins, the remaining space is 360x600, or
        // 90x150 per cell. A 100x100 prefab gives ratios 0.9 and 1.5, so each cell is 90x90.
        float ratio = Mathf.Min(ratioW, ratioH);

        this.CellSize = loadedPrefabSize * ratio;

        // offset
        Vector2 realSize = this.CellSize * (Vector2)CellCount;
        // Splits the space left over by the cells and inner gaps evenly on both sides. In the same
        // example the offset is (10, 130).
        this.Offset = (this.PanelSize - realSize - innerMargin) * 0.5f;
    }

    Vector2 GetCellPrefabSize()
    {
        RectTransform rectTransform = (CellPrefab.transform as RectTransform);
        // The prefab's sizeDelta serves as its base size.
        return rectTransform.sizeDelta;
    }

    public void ChangeBackground(Sprite sprite)
    {
        Image image = this.gameObject.GetComponent<Image>();
        image.sprite = sprite;
    }
}
