/*
 * A component that carries an update callback and an active flag, plus a static test for whether a
 * component is an active updateable.
 */
using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
	public class UpdateableComponent : IFrameworkComponent
	{
		#region Delegates
		public delegate void UpdateHandler( GameTime gameTime );
		#endregion

		#region Member Variables
		private bool m_IsActive;
		private UpdateHandler m_OnUpdate;
		#endregion

		#region Constructor
		public UpdateableComponent()
		{
			// Components start out active.
			IsActive = true;
		}
		#endregion

		#region Properties
		public virtual bool IsActive
		{
			get { return m_IsActive; }
			set { m_IsActive = value; }
		}

		public UpdateHandler OnUpdate
		{
			get { return m_OnUpdate; }
			set { m_OnUpdate = value; }
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Matches the GameObject.InclusionTest signature, so it can be passed to FindAll; any
		/// component that is not an UpdateableComponent counts as inactive.
		/// </summary>
		public static bool UpdateableIsActive( IFrameworkComponent component )
		{
			UpdateableComponent updateable = component as UpdateableComponent;
			if ( updateable != null )
				return updateable.IsActive;
			else
				return false;
		}
		#endregion
	}
}
