using UnityEngine;

/// <summary>
/// Refresh's force defaults to false, so a plain Refresh() call never forces a redraw.
/// </summary>
public interface IPropertyView
{
    /// <summary>
    /// 표시할 것인지 아닌지
    /// </summary>
    void Show(bool on);

    /// <summary>
    /// 강제로 화면을 리프래쉬 할것인지
    /// </summary>
    void Refresh(bool force = false);
}
