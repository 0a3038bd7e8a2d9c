/*
 * Animates one passenger and moves it between its arrival walk, riding in the bus and its return
 * walk, reading the state of the currently selected bus. findScript re-fetches the PlayerUpDown
 * bus and both path components every frame before the checks run.
 */
using UnityEngine;

public class Passanger : MonoBehaviour
{
    public Animator anim;
    public PathFollowToScriptEditor Path_Script;
    public PathFollowReturn return_Script;
    public bus_Script bus_script;
    public PlayerUpDown playerupdoen_script;
   

    void Start()
    {
        findScript();
    }
    void Update()
    {
        findScript();
        if (Path_Script.walk)
        {
            anim.SetTrigger("Walk");
        }
        if (!Path_Script.walk)
        {
            anim.SetTrigger("Stand");
        }
        // Boarding: once the arrival walk has finished and the bus is ready, the passenger is
        // hidden and parented to the Player-tagged object at the PlayerPos point, so it travels
        // with it.
        if (bus_script.readytoin && !Path_Script.walk)
        {
            gameObject.SetActive(false);
            Path_Script.enabled = false;
            transform.parent = GameObject.FindGameObjectWithTag("Player").transform;
            transform.position = GameObject.FindGameObjectWithTag("PlayerPos").transform.position;
        }

       
        if (bus_script.readytoout && return_Script.walk)
        {
            if (return_Script.walk)
            {
                anim.SetTrigger("Walk");
            }
            if (!return_Script.walk)
            {
                anim.SetTrigger("Stand");
            }
            // Detached from the bus and scheduled for removal after 20 seconds, whether or not the
            // return walk has ended.
            transform.parent = null;
            return_Script.enabled =true;
            Path_Script.walk = true;
            Destroy(gameObject, 20f);
        }
    }
    
    void findScript()
    {
        playerupdoen_script = FindObjectOfType<PlayerUpDown>();
        bus_script = playerupdoen_script.bus;
        Path_Script = GetComponent<PathFollowToScriptEditor>();
        return_Script= GetComponent<PathFollowReturn>();
    }
}
