using UnityEngine;

/// <summary>
/// Hides the listed objects when the player enters this trigger.
/// </summary>
public class EnablerDisabler : MonoBehaviour
{
    public GameObject[] disableGO;

    void OnTriggerEnter(Collider other)
    {
        // если игрок вошел в тригер
        if (other.gameObject.tag == "Player" && disableGO.Length>0)
        {
            // методом перебора выбираем игровые объекты которые нужно будет выключить
            foreach (GameObject dgo in disableGO)
            {
                // Already-hidden entries are skipped; a null entry would throw.
                if(dgo.activeSelf)
                    dgo.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update () {

        
    }
}
