using System.Collections.Generic;


namespace Autodesk.Aec.ColumnGridEx.CustomColumnGridCreate.ConfigureData
{
	public abstract class SuspendableMessageSender
	{
		/// <summary>
		/// Messages are sent by default; SuspendMessage lets a caller batch several edits and then
		/// call SendMessage once.
		/// </summary>
		private bool m_bMessageActive = true;
		public abstract void SendMessage();//Abstract function to send message

		public void SuspendMessage() { m_bMessageActive = false; }//Suspend message sending
		public void RestoreMessage() { m_bMessageActive = true; }//Restore suspended send

		public bool IsMessageActive { get { return m_bMessageActive; } }
	}

	/// <summary>
	/// Base class of the configure data of Grid line
	/// </summary>
	public abstract class GridLineConfigureInfo : SuspendableMessageSender
	{
		/// <summary>
		/// Delegate used to notify configure changes
		/// </summary>
		/// <param name="updateObject"></param>
		public delegate void ConfigureChangeHandle( bool updateObject );
		public event ConfigureChangeHandle Change;

		/// <summary>
		/// Listeners are told nothing while messages are suspended, so changes made during
		/// suspension are only reported by a later SendMessage.
		/// </summary>
		protected void OnChange( bool updateObject ) { if ( Change != null && IsMessageActive ) Change( updateObject ); }

		/// <summary>
		/// Number and distance edits pass true so listeners rebuild the grid object, while
		/// SendMessage and IsEditing pass false.
		/// </summary>
		protected void OnNDLChange() { OnChange( true ); }

		public override void SendMessage() { OnChange( false ); }



		private NumberDistanceList m_numberdistances = new NumberDistanceList();//The number and distance data of the grid line
		/// <summary>
		/// The number Distance Data
		/// </summary>
		internal NumberDistanceList NumberDistances
		{
			get
			{
				return m_numberdistances;
			}
			set
			{
				m_numberdistances.Change -= new NumberDistanceList.ConfigureChangeHandle( OnNDLChange );
				m_numberdistances = value;
				m_numberdistances.Change += new NumberDistanceList.ConfigureChangeHandle( OnNDLChange );
			}
		}

		/// <summary>
		/// Clear all the data
		/// </summary>
		internal void Clear()
		{
			NumberDistances.Clear();
			GridLines.Clear();
		}

		/// <summary>
		/// The list storing all the grid lines
		/// </summary>
		public List<Autodesk.AutoCAD.DatabaseServices.Line> GridLines = new List<Autodesk.AutoCAD.DatabaseServices.Line>();

		/// <summary>
		/// Constructor
		/// </summary>
		public GridLineConfigureInfo()
		{
			// Hooks the default list created at field initialization; a list set later through the
			// property is hooked by its setter.
			NumberDistances.Change += new NumberDistanceList.ConfigureChangeHandle( OnNDLChange );
			IsEditing = false;
		}

		private bool m_bIsEditing;
		internal bool IsEditing
		{
			get { return m_bIsEditing; }
			set
			{
				// Notifies only on a real change, so setting the same value twice sends no
				// message.
				if ( m_bIsEditing != value ) {
					m_bIsEditing = value;
					OnChange( false );
				}
			}
		}

	}

	/// <summary>
	/// The rectangular grid line class
	/// </summary>
	public class RectGridLineConfigureInfo : GridLineConfigureInfo
	{
		/// <summary>
		/// The type of the configure
		/// </summary>
		public enum TypeOfConfigure
		{
			Upper, Down, Left, Right
		};
		public TypeOfConfigure ConfigureType;
	}

	/// <summary>
	/// The arc grid line class
	/// </summary>
	public class ArcGridLineConfigureInfo : GridLineConfigureInfo
	{

		public enum TypeOfConfigure { Angle, Indepth };
		public TypeOfConfigure ConfigureType;

		/// <summary>
		/// Determine whether to generate the lines in clockwise
		/// and it is counter-clockwise by default.
		/// </summary>
		bool m_clockWise;
		public bool ClockWise
		{
			get { return m_clockWise; }
			set
			{
				// Unlike IsEditing, this and the other arc setters always notify, even when the
				// value is unchanged.
				m_clockWise = value;
				OnChange( true );
			}
		}

		/// <summary>
		/// The value of the default indepth.
		/// </summary>
		double m_iniIndepth = Aec.ColumnGridEx.SystemDefaultGridLineSetting.IniIndepth * AecColumnGridExUtilities.GetCurrentFactor();
		public double IniIndepth
		{
			get { return m_iniIndepth; }
			set
			{
				m_iniIndepth = value;
				OnChange( true );
			}
		}
		/// <summary>
		/// The enumeration of the insert point position
		/// </summary>
		public enum InsertPointPositon
		{
			Zero, StartInner, StartOuter, EndInner, EndOuter
		};
		/// <summary>
		/// The position of insert point.
		/// </summary>
		InsertPointPositon m_insertPosition;
		public InsertPointPositon InsertPointPosition
		{
			get { return m_insertPosition; }
			set
			{
				m_insertPosition = value;
				OnChange( true );
			}
		}

	}


}
