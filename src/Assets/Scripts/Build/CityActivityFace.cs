/*
 * Adds or removes an activity overlay under PanelGame/City, tracked through the static
 * m_hInstance. SetFace(true) loads the prefab when no instance is recorded, and SetFace(false)
 * destroys the recorded one and clears the reference.
 */
using UnityEngine;

public class CityActivityFace : MonoBehaviour 
{
    public static void SetFace(bool bActivity)
    {
        if (bActivity)
        {
            // m_hInstance is assigned only in the load callback, after the prefab finishes
            // loading.
            if (m_hInstance == null)
            {
                GameObject cityPanelObj = GameObject.Find("PanelGame/City");
                // If the city panel is not in the scene, the call does nothing.
                if (cityPanelObj != null)
                {
                    AssetBundleLoader.AddChild(cityPanelObj, "DynamicPrefabs/Activities/CityActivityFace", null,
                         (GameObject go) =>
                         {
                             m_hInstance = go.GetComponent<CityActivityFace>();
                         });
                }
            }
        }
        else
        {
            if (m_hInstance != null)
            {
                GameObject.Destroy(m_hInstance.gameObject);
                // Clearing the reference lets a later SetFace(true) load the overlay again.
                m_hInstance = null;
            }
        }
    }

    //=====================================================
    private static CityActivityFace m_hInstance = null;

	// Use this for initialization
	void Start () {
	
	}
	
    // Update is called once per frame
	void Update () {
	
	}
}
