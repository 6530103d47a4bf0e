/*
 * Lets a shop part be dragged onto a drop area to buy it. OnEnable allows dragging if the part is
 * owned or affordable. Pointer down starts a grow coroutine and a follow-the-pointer coroutine.
 * Pointer up buys through PartsSceneController when released over the target rectangle, or
 * otherwise restores the part. It then resets scale and position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class DragController : MonoBehaviour, IPointerDownHandler,IPointerUpHandler {

    public string KeyWord;
    Vector3 StartPosition;
    Vector3 StartScale;



    bool CanBeDragged;
    bool IsDragged;
    Coroutine scaling;

    void OnEnable () {
        StartScale=transform.localScale;

        // Ownership key is KeyWord plus this object's sibling index; the price comes from the
        // grandparent's sixth child, at the entry matching the parent's sibling index.
        if(PlayerPrefs.GetInt(KeyWord+transform.GetSiblingIndex())==1||MoneyManager.instance.GetMoney()>=System.Convert.ToInt32(transform.parent.parent.GetChild(5).GetChild(transform.parent.GetSiblingIndex()).GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text>().text))
            {
            CanBeDragged=true;
        }

    }

    public void OnPointerDown (PointerEventData eventData) {

        StartPosition=transform.position;
        // Stored before the drag check so a drop handler acts on this part's keyword.
        PartsSceneController.instance.KeyWord=KeyWord;
        if(CanBeDragged)
        {
            scaling=StartCoroutine(Scaler());
            IsDragged=true;
            StartCoroutine(Move());
        }
        else
        {
            XPopUp.Instance.ShowPopUp(0.05f);
        }


    }


    public void OnPointerUp (PointerEventData eventData) {
            IsDragged=false;
        if(CanBeDragged)
        {
            
        // Hit test uses the grandparent's fourth child rectangle and the raw mouse position.
        if(RectTransformUtility.RectangleContainsScreenPoint(transform.parent.parent.GetChild (3).gameObject.GetComponent<RectTransform>(),Input.mousePosition))
        {

            Debug.Log ("Triggered");
            PartsSceneController.instance.buyPart(name.ToLower(),KeyWord);
        }
        else
        {
            PartsSceneController.instance.newPart(KeyWord);

            PartsSceneController.instance.disable(KeyWord);
        }
        if(scaling!=null)
            StopCoroutine(scaling);
        transform.localScale=StartScale;
        
        transform.position=StartPosition;
        }

    }

    IEnumerator Scaler ()
    {
        // Grows 2% per frame until past 1.5x: from scale 1 this takes 21 frames (1.02^21 ≈ 1.516).
        Vector3 scale=StartScale*1.5f; 
        while (gameObject.transform.localScale.x<scale.x) {

            transform.localScale*=1.02f;

            yield return null;
        }
    }
    
    IEnumerator Move ()
    {
        while (IsDragged) {
            transform.position=Input.mousePosition;   
            yield return null;
        }
    }
}
