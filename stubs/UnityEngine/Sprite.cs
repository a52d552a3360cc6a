// Stand-in for Unity's Sprite, written for this project (not the maker's code): a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
