/*
 * Deactivates its GameObject on Start unless the serialized plateforme value is exactly "android".
 */
using UnityEngine;

public class HideByPlateform : MonoBehaviour {

    [SerializeField]
    private
    string plateforme;

    void Start()
    {
        if (plateforme != "android")
            gameObject.SetActive(false);
    }

}
