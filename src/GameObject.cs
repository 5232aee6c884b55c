/*
 * Base node of the object trees: each object holds children, and the recursive *All methods run
 * the object's own hook and then walk its children. Initialization and content loading run once
 * per object, guarded by flags. Update and draw run every frame and skip a whole subtree when
 * Updating or Drawing is false.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace oMaE
{
    public class GameObject
    {
        protected GameDriver driver;
        private bool drawing = true;
        public virtual bool Drawing
        {
            get { return drawing; }
            set { drawing = value; }
        }
        private bool updating = true;
        public virtual bool Updating
        {
            get { return updating; }
            set { updating = value; }
        }
        /// <summary>
        /// Visible is true only when drawing and updating are both true; setting it sets both, so
        /// hiding an object also freezes its subtree.
        /// </summary>
        public virtual bool Visible
        {
            get { return drawing && updating; }
            set { drawing = updating = value; }
        }
        protected bool drawBeforeChildren = true;
        public bool Active = false;
        public bool Updated = false;
        protected bool Initialized = false;
        protected bool Loaded = false;

        protected List<GameObject> children = new List<GameObject>();
        /// <summary>
        /// This is virtual so that a subclass can expose a different list to the recursive walks.
        /// </summary>
        public virtual IEnumerable<GameObject> Children { get { return children; } }
        public virtual void Add(GameObject child) 
        {
            children.Add(child);
        }

        public GameObject() { }

        /// <summary>
        /// Initialize runs before the children are walked, so children it adds are initialized in
        /// the same pass; only the call that did the work returns true.
        /// </summary>
        public bool InitializeAll(GameDriver driver)
        {
            if (!Initialized)
            {
                this.driver = driver;
                Initialize();
                foreach (GameObject c in Children)
                    c.InitializeAll(driver);
            }
            bool changed = !Initialized;
            Initialized = true;
            return changed;
        }
        public virtual void Initialize() { }

        public bool LoadAllContent(ContentManager Content)
        {
            if (!Loaded)
            {
                LoadContent(Content);
                foreach (GameObject c in Children)
                    c.LoadAllContent(Content);
            }
            bool changed = !Loaded;
            Loaded = true;
            return changed;
        }
        public virtual void LoadContent(ContentManager Content) { }

        public void UpdateAll(GameState gameState)
        {
            if (Updating)
            {
                Update(gameState);
                foreach (GameObject c in Children)
                    c.UpdateAll(gameState);
            }
        }
        public virtual void Update() { }
        public virtual void Update(GameState gameState) { Update(); }

        /// <summary>
        /// With drawBeforeChildren set, the object paints first and its children paint over it;
        /// otherwise it paints last.
        /// </summary>
        public void DrawAll(Screen2D screen, GameState gameState)
        {
            if (Drawing)
            {
                if (drawBeforeChildren) Draw(screen, gameState);
                foreach (GameObject c in Children)
                    c.DrawAll(screen, gameState);
                if (!drawBeforeChildren) Draw(screen, gameState);
            }
        }
        public virtual void Draw() { }
        public virtual void Draw(GameState gameState) { }
        public virtual void Draw(Screen2D screen) { }
        /// <summary>
        /// Calls all three narrower overloads, so a subclass overrides whichever one takes the data
        /// it needs.
        /// </summary>
        public virtual void Draw(Screen2D screen, GameState gameState)
        {
            Draw(screen);
            Draw(gameState);
            Draw();
        }
    }
}
