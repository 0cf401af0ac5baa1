/*
 * Do-nothing property view: Refresh and Show have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;



// 숨기기
public class NullPropertyView : IPropertyView
{
    public void Refresh(bool force = false) { }
    public void Show(bool on) { }
}
