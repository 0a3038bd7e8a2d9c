/*
 * Tracks which tagged trigger zones of a bus stop the bus overlaps and tells bus_Script when it
 * sits fully inside one. OnTriggerStay sets a flag for each marker tag, and OnTriggerExit clears
 * it. bus_Script also clears all four flags when it picks the next stop.
 */
using UnityEngine;

public class BusPositionAtBusStop : MonoBehaviour
{
    public bool up1,up2,down1,down2;
    public bus_Script bus;
    void Start()
    {
        up1 = false;
        up2 = false;
        down1 = false;
        down2 = false;
    }
    //on trigger method for side and end
    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "Up1")
        {
            up1 = true;
        }
        if (col.GetComponent<Collider>().tag == "Up2")
        {
            up2 = true;
        }
        if (col.GetComponent<Collider>().tag == "Down1")
        {
            down1 = true;
        }
        if (col.GetComponent<Collider>().tag == "Down2")
        {
            down2 = true;
        }

        // Busin is called only while the bus is inside the Up zone with both the Up1 and Up2
        // markers set, so partly entering the stop does not count.
        if (col.GetComponent<Collider>().tag == "Up" && up1 == true && up2 == true)
        {
            bus.Busin();
        }

        if (col.GetComponent<Collider>().tag == "Down" && down1 == true && down2 == true)
        {
            bus.BusOut();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "Up")
        {
            bus.readytoin = false;
        }

        if (col.GetComponent<Collider>().tag == "Up1")
        {
            up1 = false;
        }

        if (col.GetComponent<Collider>().tag == "Up2")
        {
            up2 = false;

        }

        if (col.GetComponent<Collider>().tag == "Down1")
        {
            down1 = false;

        }
        if (col.GetComponent<Collider>().tag == "Down2")
        {
            down2 = false;
        }
    }
}
