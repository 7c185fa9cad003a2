// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable EmptyNamespace
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantOverridenMember
// ReSharper disable UseNameofExpression
#pragma warning disable 1591

public sealed class SRScenes
{
    private const string _tsInternal = "1.2.1-Unity4";

    SRScenes() { }
    static global::System.Collections.Generic.IList<global::TypeSafe.Scene> __all = new global::System.Collections.ObjectModel.ReadOnlyCollection<global::TypeSafe.Scene>
    (
        new global::TypeSafe.Scene[]
        {
            new global::TypeSafe.Scene("Cover", 0),
            new global::TypeSafe.Scene("Garage", 1),
            new global::TypeSafe.Scene("Help", 2),
            new global::TypeSafe.Scene("ingame", 3),
            new global::TypeSafe.Scene("LevelSelect", 4),
            new global::TypeSafe.Scene("Loading", 5),
            new global::TypeSafe.Scene("SceneSelect", 6),
            new global::TypeSafe.Scene("Shop", 7)
        }
    );
    public static global::TypeSafe.Scene Cover { get { return __all[0]; } }
    public static global::TypeSafe.Scene Garage { get { return __all[1]; } }
    public static global::TypeSafe.Scene Help { get { return __all[2]; } }
    public static global::TypeSafe.Scene ingame { get { return __all[3]; } }
    public static global::TypeSafe.Scene LevelSelect { get { return __all[4]; } }
    public static global::TypeSafe.Scene Loading { get { return __all[5]; } }
    public static global::TypeSafe.Scene SceneSelect { get { return __all[6]; } }
    public static global::TypeSafe.Scene Shop { get { return __all[7]; } }
    public static global::System.Collections.Generic.IList<global::TypeSafe.Scene> All { get { return __all; } }
}

public sealed class SRSortingLayers
{
    private const string _tsInternal = "1.2.1-Unity4";

    SRSortingLayers() { }
    static global::System.Collections.Generic.IList<global::TypeSafe.SortingLayer> __all = new global::System.Collections.ObjectModel.ReadOnlyCollection<global::TypeSafe.SortingLayer>
    (
        new global::TypeSafe.SortingLayer[]
        {
            new global::TypeSafe.SortingLayer("Default", 0),
            new global::TypeSafe.SortingLayer("New Layer", 637762035)
        }
    );
    public static global::TypeSafe.SortingLayer Default { get { return __all[0]; } }
    public static global::TypeSafe.SortingLayer New_Layer { get { return __all[1]; } }
    public static global::System.Collections.Generic.IList<global::TypeSafe.SortingLayer> All { get { return __all; } }
}

public sealed class SRTags
{
    private const string _tsInternal = "1.2.1-Unity4";

    public const string Untagged = "Untagged";
    public const string Respawn = "Respawn";
    public const string Finish = "Finish";
    public const string EditorOnly = "EditorOnly";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string GameController = "GameController";
    public const string RoadPoint = "RoadPoint";
    public const string Car_Collider = "Car Collider";
    public const string MissionPoint = "MissionPoint";
    public const string FinalPoint = "FinalPoint";
    public const string AnimTag = "AnimTag";
    public const string CarBody = "CarBody";
    public const string dirt = "dirt";

    SRTags() { }
    static global::System.Collections.Generic.IList<string> __all = new global::System.Collections.ObjectModel.ReadOnlyCollection<string>
    (
        new string[] { Untagged, Respawn, Finish, EditorOnly, MainCamera, Player, GameController, RoadPoint, Car_Collider, MissionPoint, FinalPoint, AnimTag, CarBody, dirt }
    );
    public static global::System.Collections.Generic.IList<string> All { get { return __all; } }
}
