using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A content manager of its own for an object's subtree, rooted beside the executable so that
    /// "Content/..." and "GameFrameworkContent/..." load as written. Disposing the component
    /// unloads what it loaded.
    /// </summary>
    public class ContentManagerComponent : IFrameworkComponent, IDisposable
    {
        public ContentManager ContentManager { get; set; }

        public ContentManagerComponent(Game game)
        {
            // Not Game.Content, so that disposing the component unloads only this subtree's content.
            ContentManager = new ContentManager(game.Services, "");
        }

        public virtual void Dispose()
        {
            ContentManager.Dispose();
        }
    }
}
