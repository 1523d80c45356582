/*
 * Configuration data classes that report edits through a parameterless Change event.
 * GridConfigureInfo owns a NumberDistanceList, relays that list's Change through OnNDLChange, and
 * builds grid-line arrays from each entry's GridLines. Suspending or restoring messages is applied
 * to both this object and its list, so a batch of edits can be kept quiet. The rectangle and
 * radial subclasses add a configure-type tag, and the radial one adds a direction flag and an
 * initial depth value that raise Change whenever they are set.
 */
using System.Collections.Generic;

using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData;

namespace Autodesk.Aec.ColumnGridEx
{
    /// <summary>
    /// 虚基类
    /// </summary>

    abstract class GridConfigureInfo : SuspendableMessageSender
    {

        //包含用户输入数据集合
        private CustomColumnGridCreate.ConfigureData.NumberDistanceList m_numberdistances = new CustomColumnGridCreate.ConfigureData.NumberDistanceList();
        /// <summary>
        /// The setter moves the handler from the old list to the new one, so setting the same list
        /// again does not subscribe twice.
        /// </summary>
        public CustomColumnGridCreate.ConfigureData.NumberDistanceList NumberDistances
        {
            get { return m_numberdistances; }
            set
            {
                m_numberdistances.Change -= new CustomColumnGridCreate.ConfigureData.NumberDistanceList.ConfigureChangeHandle(OnNDLChange);
                m_numberdistances = value;
                m_numberdistances.Change += new CustomColumnGridCreate.ConfigureData.NumberDistanceList.ConfigureChangeHandle(OnNDLChange);
            }
        }

        //包含用户输入和系统生成的所有LINE
        public CustomColumnGridCreate.ConfigureData.Line[] InvalidLines
        {
            // Returns every line, duplicates included, whose ExtendAttributes.IsEditable is set,
            // in GetAllGridLines order.
            get
            {
                CustomColumnGridCreate.ConfigureData.Line[] arrayLines = this.GetAllGridLines(true);
                List<CustomColumnGridCreate.ConfigureData.Line> list = new List<CustomColumnGridCreate.ConfigureData.Line>();
                foreach (CustomColumnGridCreate.ConfigureData.Line x in arrayLines)
                {
                    if (x.ExtendAttributes.IsEditable)
                    {
                        list.Add(x);
                    }
                }
                return list.ToArray();
            }
        }

        public Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line[] GetAllGridLines()
        {
            return GetAllGridLines(false);
        }
        /// <summary>
        /// Lines come out in the order of the NumberDistances entries, each entry in its own
        /// GridLines order. Duplicated lines are dropped unless includeDuplicatedLine is true, and
        /// an empty list gives an empty array.
        /// </summary>
        public Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line[] GetAllGridLines(bool includeDuplicatedLine)
        {
            List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line> lines = new List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line>();
            for (int i = 0; i < NumberDistances.Count; ++i)
            {
                lines.AddRange(NumberDistances[i].GridLines);
            }
            List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line> filteredLines = new List<Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line>();
            foreach (Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData.Line line in lines)
            {
                if (!line.ExtendAttributes.IsDuplicated)
                {
                    filteredLines.Add(line);
                }
                else
                {
                    if (includeDuplicatedLine)
                    {
                        filteredLines.Add(line);
                    } 
                }
            }
            return filteredLines.ToArray();
        }

        internal void Clear()
        {
            this.NumberDistances.Clear();
        }

        #region 引发事件及相关代码
        /// <summary>
        /// 矩形配置者的变化回调函数，用于更新配置者内部后将变化信息向外传播。
        /// </summary>
        internal delegate void ConfigureChangeHandle();
        public event ConfigureChangeHandle Change;

        public GridConfigureInfo()
        {
            // The constructor subscribes to the initial list, and the NumberDistances setter moves
            // the subscription to any replacement list. Setting IsEditing to false raises nothing,
            // because the field already defaults to false.
            m_numberdistances.Change += new CustomColumnGridCreate.ConfigureData.NumberDistanceList.ConfigureChangeHandle(OnNDLChange);
            this.IsEditing = false;
        }

        /// <summary>
        /// Each SuspendMessage has to be balanced by a RestoreMessage, because the underlying
        /// counter nests.
        /// </summary>
        public override void SuspendMessage()
        {
            base.SuspendMessage();
            NumberDistances.SuspendMessage();
        }

        public override void RestoreMessage()
        {
            base.RestoreMessage();
            NumberDistances.RestoreMessage();
        }

        /// <summary>
        /// Goes through OnChange, so nothing is sent while messages are suspended.
        /// </summary>
        public override void SendMessage()
        {
            OnChange();
        }

        protected void OnChange()
        {
            // Changes made while suspended are dropped, not queued. The caller must call
            // SendMessage after RestoreMessage if listeners need to catch up.
            if (Change != null && IsMessageActive)
                Change();
        }

        protected void OnNDLChange()
        {
            OnChange();
        }
        #endregion

        private bool m_bIsEditing;
        internal bool IsEditing
        {
            get { return m_bIsEditing; }
            set
            {
                // Change is raised only when the value actually flips.
                if (m_bIsEditing != value)
                {
                    m_bIsEditing = value;
                    OnChange();
                }
            }
        }
    }


    /// <summary>
    /// 针对GridConfigurationRectangle的数据类，含入管理的数据，且当全局数据改变时可以发送更新的消息
    /// </summary>
    class GridConfigureInfoRectangle : GridConfigureInfo
    {
        
        public enum TypeOfConfigure
        {
            Upper,
            Down,
            Left,
            Right
        }
        /// <summary>
        /// This is a plain field, so setting it raises no Change.
        /// </summary>
        public GridConfigureInfoRectangle.TypeOfConfigure ConfigureType;

    }

    /// <summary>
    /// 针对genralGridLines的genral数据类，且当全局数据改变时可以发送更新的消息,为更好的适合Line的Genral，将原来的类进行的改变
    /// </summary>
    class GridConfigureInfoRadial : GridConfigureInfo
    {
      
        public enum TypeOfConfigure
        {
            Angle,
            Indepth
        }

        public GridConfigureInfoRadial.TypeOfConfigure ConfigureType;
        private bool m_clockWise;
        /// <summary>
        /// Unlike IsEditing, this raises Change on every set, even when the value is unchanged.
        /// </summary>
        public bool ClockWise
        {
            get { return m_clockWise; }
            set
            {
                m_clockWise = value;
                OnChange();
            }
        }

        /// <summary>
        /// 半径的初始值
        /// </summary>
        private double m_iniIndepth = SystemDefaultGridLineSetting.IniIndepth;
        /// <summary>
        /// The default is taken from SystemDefaultGridLineSetting.IniIndepth when the object is
        /// built, so it reflects the unit system and scale factor in effect at that moment.
        /// </summary>
        public double IniIndepth
        {
            get { return m_iniIndepth; }
            set
            {
                m_iniIndepth = value;
                OnChange();
            }
        }

    }
}
