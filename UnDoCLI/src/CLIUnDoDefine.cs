/*
 * Defines the enums and native callback delegate types shared by the recorder and the manager.
 */
using System;

namespace UnDoCLI
{
    /// <summary>
    /// The recorder casts these values directly to UnDo.ObjectType, and a cast keeps only the
    /// number, so each value must equal the native value for the same kind.
    /// </summary>
    public enum CLIObjectType
    {
        UnKnow = 0,
        SceneNode = 1,
        Instance = 2,
        PhongMaterial = 3,
        PbrMaterial = 4,
        ShaderMaterial = 5,
        ResourceManager = 6,
        Measure = 7,
        Annotation = 8,
        PMI = 9,
        ModelView = 10,
        Animation = 11,
        BehaviorAction = 12,
        AnimationStep = 13,
        AnimationProcess = 14,
        AnimationStepManager = 15,
        SAManager = 16,
        SLink = 17,
        Other = 18,
        // The names the link manager records with: a link, and its manager as parent,
        // which has no kind of its own (the last value).
        CLI_Link = SLink,
        CLI_Link_Invalid = Other
    }

    public enum CLIOperationType
    {
        UnKnow = 0,
        Edit = 1,
        Create = 2,
        Delete = 3,
        Move = 4
    }

    /// <summary>
    /// RestoreEventArgs uses EndRestore as its default.
    /// </summary>
    public enum CLIRestoreEvent
    {
        BeforeRestore = 0,
        EndRestore = 1
    }

    /// <summary>
    /// Delegate signatures for callbacks that carry native pointers; DeleteOperationDelegate
    /// matches DeleteOperationed in the manager.
    /// </summary>
    public unsafe delegate void BeforeRestoreDelegate(std.RestoreOperationVector* vecRestoreOperation);

    public unsafe delegate void CheckChangedPropertyValuesDelegate(UnDo.UnDoOperationEdit* pUnDoOperationEdit);

    public delegate void DeleteOperationDelegate(IntPtr pOperation);

    public delegate void EndRecordDelegate();

    public unsafe delegate void RestoredDelegate(std.RestoreOperationVector* vecRestoreOperation, UnDo.RestoreEvent @event);
}
