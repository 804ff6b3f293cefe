/*
 * Tooltip that shows an item's name and processed description next to the currently selected NGUI
 * object, offset toward the center of the UI root. Any left mouse press hides it, and hiding it
 * also removes the highlight from UIValueCache.spCache.
 */
using UnityEngine;

public class ShowItemInfo : MonoBehaviour
{
    public UILabel showNameLabel;
    public UILabel showDesLabel;

    Vector2 _WHSize;

    Transform _UIRoot;

    public void Show_ItemInfo(string sName, string description)
    {
        Vector3 tVector3 = UICamera.selectedObject.transform.position;

        // Read from UICamera.selectedObject, so it must be called while a selection exists.
        this.transform.position = GetPos(tVector3);

        showNameLabel.text = sName;

        string sValue = UITools.CalculateFPOrPP(description);

        showDesLabel.text = sValue;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnDisable()
    {
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
    }

    Vector3 GetPos(Vector3 tVector3)
    {
        if (_UIRoot == null)
        {
            _UIRoot = GameObject.Find("UI Root (2D)").transform;

            // Half of a 450 by 300 box scaled by the root's scale. It is computed once, together
            // with the cached root.
            _WHSize = new Vector2((450 * _UIRoot.localScale.x) / 2, (300 * _UIRoot.localScale.y) / 2);
        }


        // A target left of the root center moves the tooltip right by half its width, and
        // otherwise left; y works the same way, so the box grows toward the screen's middle.
        float x = 0;
        if (tVector3.x < _UIRoot.position.x)
        {
            x = tVector3.x + _WHSize.x;
        }
        else
        {
            x = tVector3.x - _WHSize.x;
        }


        float y = 0;
        if (tVector3.y < _UIRoot.position.y)
        {
            y = tVector3.y + _WHSize.y;
        }
        else
        {
            y = tVector3.y - _WHSize.y;
        }

        Vector3 tV = new Vector3(x, y, tVector3.z);

        return tV;
    }
}
