// Stand-in for the bought car-physics asset (RCC), which is not here: the controller drives its car
// straight ahead at the speed the driver sets, and the camera follows the car from behind and above.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed; // km/h, set by the driver

    void Update()
    {
        transform.Translate(0, 0, speed / 3.6f * Time.deltaTime);
    }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;

    void LateUpdate()
    {
        if (!playerCar) return;
        transform.position = playerCar.position + playerCar.rotation * new Vector3(0, 5, -10);
        transform.rotation = Quaternion.LookRotation(playerCar.position - transform.position);
    }
}
