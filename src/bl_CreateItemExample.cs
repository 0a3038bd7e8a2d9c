/*
 * Shows two minimap inputs. A Fire1 press casts a ray from the mouse through the main camera and
 * adds a minimap item at the world point it hits. Pressing H plays the minimap hit effect.
 */
using UnityEngine;

public class bl_CreateItemExample : MonoBehaviour {

    bl_MMExampleManager exampler;
    bl_MiniMap MiniMap;

    void Start()
    {
        exampler = GetComponent<bl_MMExampleManager>();
        MiniMap = exampler.GetActiveMiniMap;
    }

    void Update()
    {
        // The minimap is fetched only once in Start, so a null result turns off both inputs for
        // the life of the object.
        if (MiniMap == null)
            return;

        //Example of raycast to get worldSpace position and then transform to miniMapPosition then creete item
        if (Input.GetButtonDown("Fire1"))
        {
            CreateItem();
        }

        //Example Hint
        if (Input.GetKeyDown(KeyCode.H))
        {
            MiniMap.DoHitEffect();
        }
    }

    void CreateItem()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            Debug.DrawLine(ray.origin, hit.point, Color.red);
            bl_MMItemInfo Info = new bl_MMItemInfo(hit.point);
            MiniMap.CreateNewItem(Info);
        }
    }
}
