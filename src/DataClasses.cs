/// <summary>
/// Nine empty serializable data classes with no fields, plus two small enums: collider shapes
/// (Circle, Capsule) and a chat broadcast type whose one value is Obtained.
/// </summary>
[System.Serializable]
public class StageData
{
}

[System.Serializable]
public class UserUnitData
{
}

[System.Serializable]
public class RewardData
{
}

[System.Serializable]
public class CreepUnitData
{
}

[System.Serializable]
public class WorldData
{
}

[System.Serializable]
public class ChapterData
{
}

[System.Serializable]
public class CreepUnitFSData
{
}

[System.Serializable]
public class CreepUnitPassiveData
{
}

[System.Serializable]
public class MailData
{
}

public enum ColliderTypeEnum
{
    Circle,
    Capsule,
}

namespace SolvaraPublicShopMartSystem
{
    public enum UserUnitChatBroadcastType
    {
        Obtained,
    }
}
