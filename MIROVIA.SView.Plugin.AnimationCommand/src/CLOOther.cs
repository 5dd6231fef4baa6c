/*
 * Plain data holders used across the plugin: an id and name pair for a model, one row describing
 * an animation's source and target, and a set of lists describing models with their start and end
 * transforms. They have no behaviour beyond storing values.
 */
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class ModelInfo
    {
        public string strId { get; set; }
        public string strName { get; set; }
     
        public  ModelInfo(string id,string name)
        {
            strId = id;
            strName = name;    
        }
        
    }

    public class AniModelInfo
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string index { get; set; }  
        /// <summary>
        /// 源对象类型
        /// </summary>
        public string srcType { get; set; } 
        /// <summary>
        /// 源对象名称
        /// </summary>
        public string srcName { get; set; }   
        /// <summary>
        /// 目标对象名称
        /// </summary>
        public string targetName { get; set; }
      
        public AniModelInfo(string id, string type, string name, string tarName)
        {
            index = id;
            srcType = type;
            srcName = name;
            targetName = tarName;
        }
    }

    /// <summary>
    /// modelList and the three matrix lists are filled separately, so entries match only by their
    /// index in each list.
    /// </summary>
    public class XcrewInsInfo
    {
      /// <summary>
      /// Its effect depends on how the caller uses it, since nothing in this class reads it.
      /// </summary>
      public  bool bCoupling;
      public List<M3DCLI.SModel> modelList = new List<M3DCLI.SModel>();
      public List<SyriNex.Matrix3x4> startMatrixList = new List<SyriNex.Matrix3x4>();
      public List<SyriNex.Matrix3x4> startWorldMatrixList = new List<SyriNex.Matrix3x4>();
      public List<SyriNex.Matrix3x4> endMatrixList = new List<SyriNex.Matrix3x4>();
    }
}
