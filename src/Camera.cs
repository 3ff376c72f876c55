/*
 * Holds the 2D view state (position, zoom, rotation) and builds the matrices that map world pixels
 * to the screen. It also converts points between screen pixels and simulation units. A dynamic
 * offset, dynPos, can be eased back to zero, with zoom easing back to 1: RestoreScreen sets a
 * frame count and per-frame steps, and each Update applies one step. Update then rebuilds _pos
 * from dynPos and Zoom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TerTD
{
    public class Camera
    {
        protected float _zoom;
        public Matrix _transform;
        public Vector2 _pos;
        protected float _rotation;
        public Vector2 dynPos = new Vector2(0,0);
        public bool isFixed = true;
        public Vector2 moveSteps = new Vector2();
        /// <summary>
        /// Counts the frames left in the restore animation; Update eases only while this is
        /// positive.
        /// </summary>
        private int totalsteps = 1000;
        public float zoomSteps;

        public Camera()
        {
            _zoom = 1.0f;
            _rotation = 0.0f;
            _pos = Vector2.Zero;
            
        }

        public float Zoom
        {
            get { return _zoom; }
            // Zoom is clamped at 0.1, so the divisions by Zoom in GetWorldPos and Update never see
            // zero or a negative value.
            set { _zoom = value; if (_zoom < 0.1f) _zoom = 0.1f; }
        }

        public Vector2 GetWorldPos(Vector2 pos)
        {
            Vector2 newVector = new Vector2();
            // With _pos.X 640, a 1280-wide viewport, zoom 1 and screen X 100, this gives 640 + 100
            // - 640 = 100 pixels before conversion to simulation units.
            newVector.X = _pos.X + pos.X - (Game.graphics.GraphicsDevice.Viewport.Width * 0.5f) * (1 / Zoom);
            newVector.Y = _pos.Y + pos.Y - (Game.graphics.GraphicsDevice.Viewport.Height * 0.5f) * (1 / Zoom);
            return ConvertUnits.ToSimUnits(newVector);
        }

        public Vector2 GetScreenPos(Vector2 pos)
        {
            Vector2 newVector = new Vector2();
            // Zoom is not applied here. Simulation units become pixels, then the camera position
            // is subtracted and the viewport centre added.
            newVector = ConvertUnits.ToDisplayUnits(pos) - this.Pos + new Vector2(Game.graphics.GraphicsDevice.Viewport.Width / 2, Game.graphics.GraphicsDevice.Viewport.Height / 2);
            return newVector;
        }

        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public void Move(Vector2 amount)
        {
            _pos += amount;
        }

        public Vector2 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        public void Reset()
        {
            // Clearing the count stops any running restore, so the next Update puts the camera at
            // the screen centre.
            totalsteps = 0;
            dynPos = Vector2.Zero;
            Zoom = 1.0f;
        }

        public void RestoreScreen(int _steps)
        {
            // With _steps 60 and a 16.67 ms frame, this gives 1000 frames. Each frame then removes
            // 1/1000 of the current dynPos and 1/1000 of the zoom's gap to 1.
            totalsteps = (int)(_steps * Game.gameTime.ElapsedGameTime.TotalMilliseconds);
            moveSteps.X = dynPos.X / totalsteps;
            moveSteps.Y = dynPos.Y / totalsteps;
            zoomSteps = (1.0f - Zoom) / totalsteps;
        }

        public void Update()
        {
            if (totalsteps > 0)
            {
                dynPos -= moveSteps;
                Zoom += zoomSteps;
                // The zoom is capped so that it cannot overshoot past 1 through rounding.
                if (Zoom > 1.0f) Zoom = 1.0f;
                totalsteps--;
            }
            // Because _pos is rebuilt on every call, a Move or Pos set between updates is
            // overwritten. At zoom 0.5, a dynPos of (100,0) gives 640 - 200 = 440 for X.
            this._pos = new Vector2(1280 / 2, 720 / 2) - dynPos * (1.0f / Zoom);
        }


        public Matrix get_transformation(bool rotate)
        {
            if (rotate)
            {
                
                // XNA uses row vectors, so the leftmost factor applies first. The steps are: move
                // to the camera, rotate, scale, then shift to the viewport centre.
                _transform = Matrix.CreateTranslation(new Vector3(-_pos.X, -_pos.Y, 0)) *
                            Matrix.CreateRotationZ(Rotation) *
                            Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                            Matrix.CreateTranslation(new Vector3(Game.graphics.GraphicsDevice.Viewport.Width * 0.5f, Game.graphics.GraphicsDevice.Viewport.Height * 0.5f, 0));
                
            }
            else
            {
                _transform = Matrix.CreateTranslation(new Vector3(-_pos.X, -_pos.Y, 0)) *
                            Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                            Matrix.CreateTranslation(new Vector3(Game.graphics.GraphicsDevice.Viewport.Width * 0.5f, Game.graphics.GraphicsDevice.Viewport.Height * 0.5f, 0));
                
            }
            // The result is also kept in _transform.
            return _transform;
        }

        public void CreateTransformationMatrix(out Matrix matrix)
        {
            // Unlike get_transformation, this ignores Zoom (the scale is 1) and centres on a fixed
            // 1280x720 screen rather than the viewport.
            Matrix translationMatrix = Matrix.CreateTranslation(-Pos.X, -Pos.Y, 0);
            Matrix centerScreenMatrix = Matrix.CreateTranslation(1280 / 2, 720 / 2, 0);
            Matrix scaleMatrix = Matrix.CreateScale(1, 1, 1);
            Matrix rotateMatrix = Matrix.CreateRotationZ(Rotation);

            matrix = translationMatrix;
            Matrix.Multiply(ref matrix, ref scaleMatrix, out matrix);
            Matrix.Multiply(ref matrix, ref rotateMatrix, out matrix);
            Matrix.Multiply(ref matrix, ref centerScreenMatrix, out matrix);
        }



    }
}
