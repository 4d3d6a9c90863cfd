/*
 * Row in an in-app purchase list: a tap sends the row's cellIndex to the IAPScrollCtrl on its
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPNodeCtrl : MonoBehaviour {
    [HideInInspector] public int cellIndex; //来自IAPScrollCtrl
    public Text titleLabel;
    public Text priceText;
    public Image iconImg;


	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void logIndex(){
        Debug.Log("index="+cellIndex);
    }

    //点击某cell
    public void clickCell(){
        GameObject sc = transform.parent.gameObject;
        IAPScrollCtrl isc = sc.GetComponent<IAPScrollCtrl>();
        // When the parent has no IAPScrollCtrl, the tap does nothing.
        if(isc != null){
            isc.clickCell(cellIndex);
        }
    }
}
