/// <summary>
/// Holds integer constants, two layer values and maxValueSub, shared by other code.
/// </summary>
public class LayerConstant
{
    public const int maxValueSub = 700;
    public const int LAYER_CREATE_FACTORY = 4;

    public const int LAYER_FACTORY_NORMAL = 0;
    public const int LAYER_FACTORY_BG = 4;

}
