/// <summary>
/// One step of the tutorial (FtueManager): what the player is asked to do, the tag of the map object
/// the hand points at (null when none), and for a CREATE_FACTORY step the factory to place.
/// </summary>
[System.Serializable]
public class Help
{
    public ACTION_TO_DO action;
    public string actionObjectTag;
    public FACTORY_TYPE factoryToBuild;

    public Help()
    {
    }

    public Help(ACTION_TO_DO _action, string tag, FACTORY_TYPE factory = FACTORY_TYPE.SUPERMALL)
    {
        action = _action;
        actionObjectTag = tag;
        factoryToBuild = factory;
    }
}
