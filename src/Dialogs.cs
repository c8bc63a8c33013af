/*
 * Shows a purchase dialog tied to a parent object and an id, both set through GetObject. Buy
 * passes the id to the parent's TopControl, and Close destroys the dialog. GetObject must run
 * before Start, or the id is still 0 and the id 7 package check is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialogs : MonoBehaviour {
    private GameObject topObject;
    private int id;
    public GameObject packageObject;

    public void GetObject(GameObject topObject, int id) {
        this.topObject = topObject;
        this.id = id;
    }

    void Start() {
        if (id == 7) {
            TurnOffPackage();
        }
    }

    public void ButtonBuy() {
        topObject.GetComponent<TopControl>().ButtonBuy(id);
    }

    public void ButtonClose() {
        Destroy(this.gameObject);
    }

    public void TurnOffPackage() {
        TurnOffPackage turn = DataControl.Instance.GetTurnOffPackage();
        // The package is shown only when this stored flag is 0; any other value hides it.
        if (turn.turnOff[6] == 0) {
            packageObject.SetActive(true);
        }
        else {
            packageObject.SetActive(false);
        }
    }
}
