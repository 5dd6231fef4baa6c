/*
 * Reads the SVL id offset from the current scene's id creator and narrows it to int.
 */
namespace M3DCLI
{
    public class SIDCreator
    {
        unsafe public static int GetSVLIDOffset()
        {
            return (int)M3DHelpMethod.idCreate_getSvlIDOffset(M3DHelpMethod.scene_getIdCreator(M3DHelpMethod.software_getScene()));
        }
    }
}
