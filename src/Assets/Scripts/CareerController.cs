/*
 * Activates one character object from a fixed array and keeps that object's People component as
 * the selected character, reachable through a static instance set in Awake.
 */
using UnityEngine;

public class CareerController : MonoBehaviour
{
    public static CareerController Instance;

    public GameObject[] characterObjs; //人物不同, Hp 等属性不同
    [HideInInspector]
    public People people;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 选择人物
    /// </summary>
    /// <param name="index"></param>
    public void SelectCharacter(int index)
    {
        // An index outside the array deactivates every object and leaves people unchanged.
        for (int i = 0; i < characterObjs.Length; i++)
        {
            if (i == index)
            {
                characterObjs[i].SetActive(true);
                people = characterObjs[i].GetComponent<People>();
            }
            else characterObjs[i].SetActive(false);
        }
    }
}
