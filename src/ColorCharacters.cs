using UnityEngine;

/// <summary>
/// Colours a character at Start. The player takes the colours in KeepPlayerColors; anyone else
/// picks skin, hair, hair style and clothes at random from HouseKeeping's arrays. The hair style
/// is put on the head in the hair colour.
/// </summary>
public class ColorCharacters : MonoBehaviour
{
    public bool isPlayer;
    public Color skinColor;
    public Color hairColor;
    public int hairStyle;
    public MeshRenderer[] skinRenderers;
    public MeshRenderer[] clothesRenderers;
    public Transform head;

    void Start()
    {
        HouseKeeping hk = HouseKeeping.houseKeeping;
        if (isPlayer)
        {
            skinColor = KeepPlayerColors.skinColor;
            hairColor = KeepPlayerColors.hairColor;
            hairStyle = KeepPlayerColors.hairStyle;
        }
        else
        {
            skinColor = hk.skinColors[Random.Range(0, hk.skinColors.Length)];
            hairColor = hk.hairColors[Random.Range(0, hk.hairColors.Length)];
            hairStyle = Random.Range(0, hk.hairStyles.Length);
            Color clothes = hk.clothingColors[Random.Range(0, hk.clothingColors.Length)];
            foreach (MeshRenderer part in clothesRenderers)
            {
                part.material.color = clothes;
            }
        }

        foreach (MeshRenderer part in skinRenderers)
        {
            part.material.color = skinColor;
        }
        GameObject hair = Instantiate(hk.hairStyles[hairStyle], head.position, head.rotation);
        hair.transform.parent = head;
        foreach (MeshRenderer part in hair.GetComponentsInChildren<MeshRenderer>())
        {
            part.material.color = hairColor;
        }
    }
}
