/*
 * The delegate types of the SModelManager events: the ids of the models deleted, inserted (with
 * their index under the parent, -1 for the end), pasted, moved (before and after), replaced
 * (before and after), renamed, recoloured or given a new material, and the children that replace
 * a parent's children.
 */
using System.Collections.Generic;
using M3DCLI;

namespace MIROVIA.SView.Base.Extern
{
    public delegate void DeleteModelHandler(List<ulong> modelIDs);

    public delegate void InsertModelHandler(int iIndex, ulong modelID);

    public delegate void PasteModelHandler(List<ulong> modelIDs);

    public delegate void BeforeMoveModelHandler(List<ulong> modelIDs);

    public delegate void AfterMoveModelHandler(List<ulong> modelIDs);

    public delegate void BeforeReplaceModelHandler(ulong modelID);

    public delegate void AfterReplaceModelHandler(ulong modelID);

    public delegate void ReplaceChildrenHandler(ulong parentID, List<SModel> models);

    public delegate void RenameModelHandler(ulong modelID);

    public delegate void SetColorHandler(ulong modelID);

    public delegate void SetMaterialHandler(ulong modelID);
}
