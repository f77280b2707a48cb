/*
 * Builds a tree of named game objects, each holding its own list of components and child objects.
 * Add and Remove keep a child's Parent in step with the parent's Children list. Find checks one
 * object, Nearest climbs through parents, and FindAll searches down through children. Game and
 * GetContentManager get shared services by climbing to an ancestor that holds them. Dispose works
 * through the tree depth first, disposing an object's components before its children.
 */
using Microsoft.Xna.Framework.Content;

namespace TalneTix.GameFramework
{
	using System;
	using System.Collections.Generic;

	public class GameObject : IDisposable
	{
		#region Delegates
		public delegate bool InclusionTest( IFrameworkComponent component );
		#endregion

		#region Member Variables
		private string m_Name;
		private IList<GameObject> m_Children;
		private IList<IFrameworkComponent> m_Components;
		private GameObject m_Parent;

		/// <summary>
		/// Stays null until it is set or the Game getter first resolves it from an ancestor.
		/// </summary>
		private GameBase m_Game = null;
		#endregion

		#region Constructor
		public GameObject()
		{
			Name = "";
			Parent = null;
			Children = new List<GameObject>();
			Components = new List<IFrameworkComponent>();
		}

		public GameObject( string name )
			: this()
		{
			Name = name;
		}

		public GameObject( string name, GameObject parent )
			: this()
		{
			Name = name;
			// Add sets this object's Parent as well as adding it to the parent's Children.
			parent.Add( this );
		}
		#endregion

		#region Properties
		public virtual string Name
		{
			get
			{
				return m_Name;
			}

			set
			{
				m_Name = value;
			}
		}

		public virtual IList<GameObject> Children
		{
			get
			{
				return m_Children;
			}

			set
			{
				m_Children = value;
			}
		}

		public virtual IList<IFrameworkComponent> Components
		{
			get
			{
				return m_Components;
			}

			set
			{
				m_Components = value;
			}
		}

		public virtual GameBase Game
		{
			get
			{
				// Once an ancestor's game is found it is cached here, so moving this object under
				// another parent later does not change its Game.
				if ( m_Game == null )
				{
					if ( Parent != null )
						m_Game = Parent.Game;
				}

				return m_Game;
			}

			set
			{
				m_Game = value;
			}
		}

		public virtual GameObject Parent
		{
			get
			{
				return m_Parent;
			}

			set
			{
				m_Parent = value;
			}
		}
		#endregion

		#region Methods
		public void Add( GameObject gameObject )
		{
			Children.Add( gameObject );
			gameObject.Parent = this;
		}

		public ContentManager GetContentManager()
		{
			// Takes the ContentManagerComponent on this object or, failing that, on the closest
			// ancestor that has one.
			return this.Nearest<ContentManagerComponent>().ContentManager;
		}

		public virtual void Dispose()
		{
			foreach ( IFrameworkComponent component in Components )
			{
				IDisposable disposable = component as IDisposable;
				if ( disposable != null )
					disposable.Dispose();
			}

			foreach ( GameObject gameObject in Children )
			{
				gameObject.Dispose();
			}
		}

		public T Find<T>() where T : class, IFrameworkComponent
		{
			foreach ( IFrameworkComponent component in Components )
			{
				// This is an exact type match, so a subclass of T is not found here; FindAll's as
				// cast does accept subclasses.
				if ( component.GetType() == typeof( T ) )
					return (T)component;
			}

			return null;
		}

		public T Nearest<T>() where T : class, IFrameworkComponent
		{
			T component = this.Find<T>();
			if ( component != null )
				return component;
			else if ( Parent != null )
				return Parent.Nearest<T>();
			else
				return null;
		}

		public void Remove( GameObject gameObject )
		{
			Children.Remove( gameObject );
			gameObject.Parent = null;
		}

		public static void FindAll<T>( IList<GameObject> results, GameObject gameObject, InclusionTest inclusionTest )
			where T : class, IFrameworkComponent
		{
			bool recurse = true;

			foreach ( IFrameworkComponent component in gameObject.Components )
			{
				// The object is added once for each of its T components that passes the test.
				T test = component as T;
				if ( test != null )
				{
					// Open for improvement here if the InclusionTest need not be called
					// for items of a certain type.
					if ( inclusionTest( test ) )
						results.Add( gameObject );
					else
					{
						// One failing component stops the scan of this object and skips all its
						// children, which prunes that whole subtree. An object with no T component
						// is not added, but its children are still searched.
						recurse = false;
						break;
					}
				}
			}

			if ( recurse )
			{
				foreach ( GameObject child in gameObject.Children )
					FindAll<T>( results, child, inclusionTest );
			}
		}
		#endregion
	}
}
