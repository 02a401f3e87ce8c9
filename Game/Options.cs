/*
 * Two toggles, each with its own counter starting at 2. The first call makes it 3, which is odd,
 * and activates the object; the next deactivates it. A counter is shared by every object passed
 * in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Options : MonoBehaviour
{

    int i = 2;
    int j = 2;

    public void EnableMenu(GameObject obj)
    {
       
        j++;
        if (j % 2 != 0)
        {
            print(j);
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }

    public void Enable(GameObject obj)
    {
        
        i++;
        if (i % 2 != 0)
        {
            print(i);
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }

    public void ChangeScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }
}
