/*
 * A UI drop, or each frame of mouse hover, applies the part whose keyword was last stored in
 * PartsSceneController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropHandler : MonoBehaviour,IDropHandler{
        #region IDropHandler implementation

    public void OnDrop (PointerEventData eventData) {
        PartsSceneController.instance.changePart(PartsSceneController.instance.KeyWord);

    }


    void OnMouseOver () {
        PartsSceneController.instance.changePart(PartsSceneController.instance.KeyWord);

    }



        #endregion



}
