/*
 * Arena props that break when hit. Bus and CrushCar swap to their wreck object by activating it
 * and deactivating themselves, and OnEnable hides the wreck again. Camper frees its children as
 * loose physics parts, and CamperParts removes each part after a random delay. Each break sends
 * "Crush" to whatever hit the prop, with no receiver required. NewCrushCar places one random car
 * prefab at its own position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class Bus : MonoBehaviour
{
    public GameObject bad;
    
    public virtual void OnEnable() => bad.SetActive(false);
    
    public virtual void OnCollisionEnter(Collision hit)
    {
        // A hit slower than 5 does nothing, so a relative speed of 4.9 leaves the bus intact.
        if (hit.relativeVelocity.magnitude < 5) return;
        
        bad.SetActive(true);
        hit.gameObject.SendMessage("Crush", SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }
}

[System.Serializable]
public class Camper : MonoBehaviour
{
    public virtual void OnCollisionEnter(Collision hit)
    {
        // The camper needs a harder hit than the bus: a relative speed of at least 8.
        if (hit.relativeVelocity.magnitude < 8) return;
        
        Destroy(collider);
        for (var i = 0; i < transform.childCount; i++)
        {
            // Every child must have a Rigidbody and a CamperParts, or this loop throws.
            transform.GetChild(i).rigidbody.isKinematic = false;
            transform.GetChild(i).GetComponent<CamperParts>().enabled = true;
        }
        
        // The children are detached only after the loop, because childCount drops to zero once
        // they are detached.
        transform.DetachChildren();
        hit.gameObject.SendMessage("Crush", SendMessageOptions.DontRequireReceiver);
    }
}

[System.Serializable]
public class CamperParts : MonoBehaviour
{
    private float destroyTime;
    
    public virtual void OnEnable()
    {
        destroyTime = Random.Range(2.0F, 10.0F);
        // Each part is destroyed after its own random delay of 2 to 10 seconds.
        Destroy(gameObject, destroyTime);
    }
}

[System.Serializable]
public class CrushCar : MonoBehaviour
{
    public GameObject bad;
    public Material[] paint;
    
    public virtual void Start()
    {
        // The car and its wreck get the same randomly chosen paint.
        Material newPaint = paint[Random.Range(0, paint.Length)];
        renderer.material = newPaint;
        bad.renderer.material = newPaint;
    }
    
    public virtual void OnEnable() => bad.SetActive(false);
    
    public virtual void OnCollisionEnter(Collision hit)
    {
        // Only an object named exactly "Truck 1" or "CPU" wrecks the car, at any speed.
        if ((hit.gameObject.name == "Truck 1") || (hit.gameObject.name == "CPU"))
        {
            bad.SetActive(true);
            hit.gameObject.SendMessage("Crush", SendMessageOptions.DontRequireReceiver);
            gameObject.SetActive(false);
        }
    }
}

[System.Serializable]
public class NewCrushCar : MonoBehaviour
{
    public GameObject[] cars;
    
    public virtual void Start()
    {
        GameObject newCar = cars[Random.Range(0, cars.Length)];
        Instantiate(newCar, transform.position, transform.rotation);
    }
}
