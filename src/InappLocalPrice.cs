/*
 * Each time this object is enabled, it puts the store's localized price for the product id into
 * its Text. If the store controller, the Text or the product is missing, the text stays unchanged.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class InappLocalPrice : MonoBehaviour {
    public string id;

    void OnEnable() {
        if (PayManager.m_StoreController != null && GetComponent<Text>() != null &&
            PayManager.m_StoreController.products.WithID(id) != null) {
            // The price arrives as a string, so it is inserted as it is; the n0 format and the
            // culture only affect formattable values.
            GetComponent<Text>().text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}",

                PayManager.m_StoreController.products.WithID(id).metadata.localizedPriceString);
        }
    }
}
