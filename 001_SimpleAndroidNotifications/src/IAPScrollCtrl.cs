/*
 * Forwards a tapped list cell's index to the purchase panel, which buys the product at that
 * position.
 */
using UnityEngine;

using UnityEngine.UI;

public class IAPScrollCtrl : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private IAPPanelViewCtrl IAPPanelCtrl;

    [SerializeField]
    private RectTransform nodePrefab;    

    public void clickCell(int cellIndex) {
        if (IAPPanelCtrl != null) {
            IAPPanelCtrl.buyItem(cellIndex);
        }
    }
}
