/*
 * Models one link from a source (a model, note or image path) to a target (a view, animation or
 * story) and turns the target into an action. The constructor and SetValue parse the target into
 * an SLinkOpenViewAction or SLinkOpenAniAction held in _action, and parse a "pos=x y z" entry of
 * the condition into PosX, PosY and PosZ. Execute runs that action. The undo overrides let the
 * undo system snapshot and swap TargetPath and TargetType, and undo a creation or deletion by
 * calling back into the SLinkManager passed as parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnDoCLI;

namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLink : CLIUnDoObject
    {
        /// <summary>
        /// Compared against targetType when the action is built; only view and animation produce an
        /// action, so a story link has none.
        /// </summary>
        public const string TargetType_View = "view";
        public const string TargetType_Animation = "animation";
        public const string TargetType_Story = "story";

        /// <summary>
        /// Source type names; SLinkManager uses the model one for links it builds from a selected
        /// model.
        /// </summary>
        public const string SrcType_Model = "model";
        public const string SrcType_Note = "note";
        public const string SrcType_Image = "image";

        /// <summary>
        /// Keys of the property dictionaries exchanged with the undo system; only these two
        /// properties take part in undo.
        /// </summary>
        public const string UnDoKey_TargetPath = "targetPath";
        public const string UnDoKey_TargetType = "targetType";

        /// <summary>
        /// Stays null when the target type has no action, a view path is empty, or an animation
        /// path splits into more than two parts; Execute then does nothing.
        /// </summary>
        private SLinkAction _action = null;

        public string SrcType{get;set;}
        public string SrcPath { get; set; }

        public string TargetType { get; set; }
        public string TargetPath { get; set; }

        public string Condition{get;set;}
        /// <summary>
        /// Set only when the condition held a well-formed pos entry; PosX, PosY and PosZ carry
        /// meaning only while it is true.
        /// </summary>
        public bool HasPosCondition { get; set; }
        public float PosX{get;set;}
        public float PosY{get;set;}
        public float PosZ{get;set;}


        #region CONSTRUCTOR


        public SLink(string srcType, string srcPath, string targetType, string targetPath, string condition)
        {
            SrcType = srcType;
            SrcPath = srcPath;

            TargetType = targetType;
            TargetPath = targetPath;

            Condition = condition;

            // A non-empty view target must be an integer string, since int.Parse throws on any
            // other text and construction then fails; an empty path leaves no action.
            if (targetType == TargetType_View && TargetPath != "")
            {
                _action = new SLinkOpenViewAction(int.Parse(TargetPath));
            }
            else if (targetType == TargetType_Animation)
            {
                // Split on '|': "12|34" gives process "12" and step "34", "12" alone gives process
                // "12" with an empty step, and three or more parts give no action.
                char[] separator = "|".ToCharArray();
                string[] animationIds = TargetPath.Split(separator);
                if (animationIds.Length == 1)
                {
                    _action = new SLinkOpenAniAction(animationIds[0], "");
                }
                else if (animationIds.Length == 2)
                {
                    _action = new SLinkOpenAniAction(animationIds[0], animationIds[1]);
                }

            }

            if (condition != "")
            {
                // Both characters are ';', so this splits on single semicolons: "a;;pos=1 2 3"
                // yields "a", "" and "pos=1 2 3", and the empty piece fails the length test below.
                char[] conditionArr = ";;".ToCharArray();
                string[] conditionList = condition.Split(conditionArr);
                foreach (string conditionStr in conditionList)
                {
                    string condTemp = conditionStr;
                    // Requires more than four characters, so a bare "pos=" is ignored rather than
                    // splitting an empty remainder.
                    if (condTemp.Length > 4)
                    {
                        if (condTemp.Substring(0, 4) == "pos=")
                        {
                            condTemp = condTemp.Substring(4);
                            char[] posStrArray = " ".ToCharArray();
                            string[] posStrList = condTemp.Split(posStrArray);
                            // Exactly three space-separated numbers are needed: "pos=1.00 2.00
                            // 3.00" sets PosX=1, PosY=2, PosZ=3, while a double or trailing space
                            // adds an empty part and the entry is ignored. float.Parse uses the
                            // current culture and throws on non-numeric parts. If several pos
                            // entries occur, the last valid one wins.
                            if(posStrList.Length == 3)
                            {
                                PosX = float.Parse(posStrList[0]);
                                PosY = float.Parse(posStrList[1]);
                                PosZ = float.Parse(posStrList[2]);

                                HasPosCondition = true;
                            }
                        }
                    }
                    



                }//for each-
            }
        }//end SLink constructor method...


        //BRIEF:SetValue method...
        public void SetValue(string srcType, string srcPath, string targetType, string targetPath, string condition)
        {
            SrcType = srcType;
            SrcPath = srcPath;

            TargetType = targetType;
            TargetPath = targetPath;

            Condition = condition;

            // Cleared first so a target that yields no action does not keep the previous one.
            _action = null;
            if (targetType == TargetType_View && TargetPath != "")
            {
                _action = new SLinkOpenViewAction(int.Parse(TargetPath));
            }
            else if (targetType == TargetType_Animation)
            {
                char[] separator = "|".ToCharArray();
                string[] animationIds = TargetPath.Split(separator);
                if (animationIds.Length == 1)
                {
                    _action = new SLinkOpenAniAction(animationIds[0], "");
                }
                else if (animationIds.Length == 2)
                {
                    _action = new SLinkOpenAniAction(animationIds[0], animationIds[1]);
                }
            }

            // Reset because a new condition without a pos entry must not keep the old position;
            // the constructor needs no reset since a new object starts at false and zero.
            HasPosCondition = false;
            PosX = 0f;
            PosY = 0f;
            PosZ = 0f;

            if (condition != "")
            {
                char[] conditionArr = ";;".ToCharArray();
                string[] conditionList = condition.Split(conditionArr);

                foreach (string conditionStr in conditionList)
                {
                    string condTemp = conditionStr;
                    if (condTemp.Length > 4)
                    {
                        if (condTemp.Substring(0, 4) == "pos=")
                        {
                            condTemp = condTemp.Substring(4);
                            char[] posStrArray = " ".ToCharArray();
                            string[] posStrList = condTemp.Split(posStrArray);
                            if (posStrList.Length == 3)
                            {
                                PosX = float.Parse(posStrList[0]);
                                PosY = float.Parse(posStrList[1]);
                                PosZ = float.Parse(posStrList[2]);

                                HasPosCondition = true;
                            }
                        }
                    }
                }//foreach...
            }
        }



        #endregion



        /// <summary>
        /// Runs the action built from the current target, or nothing when there is none.
        /// </summary>
        public void Execute()
        {
            if (_action != null)
            {
                _action.Execute();
            }
        }



        /// <summary>
        /// Two links count as equal when the position flag, target path and target type match;
        /// source type, source path and the condition text are not compared.
        /// </summary>
        public bool Equals(SLink other)
        {
            if (this.HasPosCondition != other.HasPosCondition)
            {
                return false;     
            }
            if(!this.TargetPath.Equals(other.TargetPath))
            {
                return false;
            }
            if(!this.TargetType.Equals(other.TargetType))
            {
                return false;
            }          
            return true;
        }


        #region UNDO



        //@brief:UnDo edit restore method...
        public override void UnDoEditRestore(ref Dictionary<string, string> ChangedProperties)
        {
            //1.Check null param...
            if (ChangedProperties == null)
            {
                return;
            }//if-

            //Loop...
            for (int i = 0; i < ChangedProperties.Count; i++)
            {
                //1.Get value from backup dictionary
                var changedProperty = ChangedProperties.ElementAt(i);
                string key = changedProperty.Key;
                string value = changedProperty.Value;

                //2.Compare value...
                if (key == UnDoKey_TargetPath)
                {
                    // Swaps values: the dictionary receives the current value and the link takes
                    // the stored one, so afterwards the dictionary holds what reverses this step.
                    ChangedProperties[key] = TargetPath; //back up current link object's property value...

                    TargetPath = value; // Restore value...
                }


                if (key == UnDoKey_TargetType)
                {
                    ChangedProperties[key] = TargetType; //back up current link object's property value...

                    TargetType = value; // Restore value...
                }

            }//for-...

        }// end UnDoEditRestore method...


        //@brief:UnDo create restore method...
        public override void UnDoCreateRestore(object cliObject, object cliParentObject)
        {
            // 1.Convert...
            if (cliObject == null || !(cliObject is SLink))
            {
                return;
            }//if-
            // Undoing a creation deletes the link from its manager; a null or wrongly typed
            // argument makes the call a no-op. DeleteLink records the deletion itself when the
            // manager has a recorder.
            if (cliParentObject == null || !(cliParentObject is SLinkManager))
            {
                return;
            }//if-

            // 2.Execute restore operation...
            ((SLinkManager)cliParentObject).DeleteLink((SLink)cliObject);

        }//end UnDoCreateRestore method...


        //@brief:UnDo delete restore method...
        public override void UnDoDeleteRestore(object cliObject, object cliParentObject)
        {
            // 1.Convert...
            if (cliObject == null || !(cliObject is SLink))
            {
                return;
            }//if-
            // Undoing a deletion puts the same link object back at the end of the manager's list
            // through AddLink, which records a creation when a recorder is present.
            if (cliParentObject == null || !(cliParentObject is SLinkManager))
            {
                return;
            }//if-

            // 2.
            ((SLinkManager)cliParentObject).AddLink((SLink)cliObject);


        }//end UnDoDeleteRestore method...


        //@brief:UnDo record pre-property method...
        public override Dictionary<string, string> UnDoRecordPrePropertyValues()
        {
            // Snapshot of the two undoable properties, later compared by
            // UnDoCheckChangedPropertyValues.
            return new Dictionary<string, string>{{UnDoKey_TargetPath,TargetPath},{UnDoKey_TargetType,TargetType}}; 
        }//end UnDoRecordPrePropertyValues method...


        //@brief:UnDo check property method...
        public override Dictionary<string, string> UnDoCheckChangedPropertyValues(Dictionary<string, string> prePropertyValues)
        {
            // 1.Check...
            if (prePropertyValues == null)
            {
                return null;
            }//if-

            // Keeps only keys whose snapshot value differs from the current one, with the old
            // value: snapshot {targetPath "3", targetType "view"} with TargetPath now "5" gives
            // {targetPath "3"}. Other keys are ignored; an empty result means nothing changed.
            Dictionary<string, string> changedPropertyValues = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> property in prePropertyValues)
            {
                // 2.Check target path property...
                if (property.Key == UnDoKey_TargetPath && property.Value != TargetPath)
                {
                    changedPropertyValues.Add(property.Key, property.Value);
                }//if-

                //3.Check target type property...
                if (property.Key == UnDoKey_TargetType && property.Value != TargetType)
                {
                    changedPropertyValues.Add(property.Key, property.Value);
                }//if-


            }//for each-...

            return changedPropertyValues;
        }//end UnDoCheckChangedPropertyValues method...



        #endregion


    }
}
