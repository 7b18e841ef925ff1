/*
 * Shows one inventory item model at a time: the current model is hidden, and the model matching
 * the type becomes current and is shown.
 */
using UnityEngine;

public class Inventar : MonoBehaviour
{
    public GameObject text;
    public GameObject panties;
    public GameObject sock;
    public GameObject boxers;
    public GameObject can;
    public GameObject bottle;

    public GameObject currentItem;

    public void SwitchItemInInvectory(attachableType type)
    {
        // currentItem must already be assigned, since it is hidden before the switch.
        currentItem.SetActive(false);
        switch (type)
        {
            case attachableType.bottle:
                currentItem = bottle;
                break;
            case attachableType.can:
                currentItem = can;
                break;
            case attachableType.panties:
                currentItem = panties;
                break;
            case attachableType.boxers:
                currentItem = boxers;
                break;
            case attachableType.sock:
                currentItem = sock;
                break;
            // Any type without its own case, including the none passed when an item is disposed,
            // shows the text object.
            default:
                currentItem = text;
                break;
        }
        currentItem.SetActive(true);
    }
}
