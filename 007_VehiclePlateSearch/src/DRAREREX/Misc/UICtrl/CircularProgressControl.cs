/*
 * Draws an animated spinner of fading spokes arranged in a circle around the control's centre. A
 * WinForms timer advances the shared angle _angle on each tick and invalidates the control.
 * OnPaint then draws each spoke from that angle, each one step further round and dimmer than the
 * one before. InitMember recomputes the step and the fade from the spoke count and resets _angle
 * to StartAngle, and the Spokes, TickColor and StartAngle setters call it, so changing any of them
 * also restarts the position. Progress starts or stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DRAREREX.Misc.UICtrl
{
    public class CircularProgressControl : UserControl
    {
        /// <summary>
        /// The numeric value is used as a sign in OnPaint, so the trailing spokes are laid out
        /// against the direction in which the head moves.
        /// </summary>
        public enum Direction
        {
            CLOCKWISE = -1, //направление вращения по часовой стрелке
            ANTICLOCKWISE = 1 // направление вращения против часовой стрелки
        }

        private const int DEFAULT_SPOKES_COUNT = 12; //кол-во полосок
        private const double DEFAULT_START_ANGLE = 4.71238898038469; //default start angle (rd)
        private const int MIN_SPOKES_COUNT = 4; //минимальное кол-во полосок
        private const int DEFAULT_INTERVAL = 60; //интервал обновления
        private const double DEFAULT_ALPHA_START = 255.0; //уровень прозрачности
        private static readonly Color DEFAULT_TICK_COLOR = Color.FromArgb(58, 58, 58); //цвет полосок по умолчанию
        private static readonly Size MINIMUM_CONTROL_SIZE = new Size(28, 28); //минимальный размер контролла
        private const double KOF_CONVERT_ANGLE = Math.PI / 180; //передвести углы в радианы
        private const float KOF_GOLDEN_SECTION = 1.618f; //золотое сечение
        private const int MAX_ANGLE = 360;
        private const int KOF_SMOOTH_MODE = (int)SmoothingMode.HighQuality;

        /// <summary>
        /// Angular gap between neighbouring spokes and also the distance moved per tick. For
        /// example, 12 spokes give 2π/12 ≈ 0.524 rad, which is 30°.
        /// </summary>
        private double _angleIncrementR; //приращение угла в радианах
        /// <summary>
        /// Opacity lost from one spoke to the next. With 12 spokes it is 255/13 ≈ 19.6.
        /// </summary>
        private double _alphaDecrement; //уменьшение уровня прозрачности 
        private int _interval = DEFAULT_INTERVAL; //интервал обновления (мсек)
        private double _angle = DEFAULT_START_ANGLE; //начальный угол
        /// <summary>
        /// Fires on the UI thread, so OnTimerTick can call Invalidate directly.
        /// </summary>
        private Timer _paintTimer = new Timer(); //таймер
        private uint _spokesCount = DEFAULT_SPOKES_COUNT; //кол-во полосок
        private Color _tickColor = DEFAULT_TICK_COLOR; //цвет полосок
        private Direction _rotation = Direction.CLOCKWISE; //направление вращения

        /// <summary>
        /// Kept in degrees and converted to radians only when _angle is reset.
        /// </summary>
        private int _startAngle;
        //-------------------------------------------- 
        //                  PROPERTIES
        //-------------------------------------------- 
        [System.ComponentModel.Browsable(true)]
        public uint Spokes
        {
            get
            {
                return _spokesCount;
            }
            set
            {
                // Counts below the minimum are raised to it. For example, setting 2 stores 4.
                _spokesCount = (uint)Math.Max(value, MIN_SPOKES_COUNT);

                InitMember();
            }
        }

        [System.ComponentModel.Browsable(true)]
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // Values below 1 are clamped to 1 because the WinForms Timer rejects an interval
                // under 1 ms.
                _interval = Math.Max(value, 1);
                _paintTimer.Interval = _interval;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public Color TickColor
        {
            get
            {
                return _tickColor;
            }
            set
            {
                _tickColor = value;

                InitMember();
            }
        }

        [System.ComponentModel.Browsable(true)]
        public Direction Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public int StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                // The remainder keeps the sign, so -450 becomes -90.
                _startAngle = value % MAX_ANGLE;

                InitMember();
            }
        }
        //-------------------------------------------- 
        //override
        //-------------------------------------------- 
        [System.ComponentModel.Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // The getter always reports Transparent, and the setter ignores the value it is
                // given.
                return Color.Transparent;
            }
            set
            {
                base.BackColor = Color.Transparent; //не допускаем цвет фона, прозрачность только
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override System.Drawing.Size MinimumSize
        {
            get
            {
                // Fixed at 28×28 whatever is assigned.
                return MINIMUM_CONTROL_SIZE;
            }
            set
            {
                base.MinimumSize = MINIMUM_CONTROL_SIZE;
            }
        }

        #region Construct CircularProgressControl

        /// <summary>
        /// Конструктор.
        /// </summary>
        public CircularProgressControl()
        {
            //include to remove flicker
            DoubleBuffered = true;

            InitializeComponent();
            // Computes the step and the fade before the first paint, because OnPaint divides by
            // values it prepares.
            InitMember();

            _paintTimer.Tick += new EventHandler(OnTimerTick);
        }

        #endregion Construct CircularProgressControl

        #region ProgressImplementation

        //Обработает события таймера.
        private void OnTimerTick(object sender, EventArgs e)
        {
            switch (Rotation)
            {
                case Direction.CLOCKWISE:
                    // In GDI+ the y axis points down, so a growing angle moves the head clockwise
                    // on screen.
                    _angle += _angleIncrementR;
                    break;
                case Direction.ANTICLOCKWISE:
                    _angle -= _angleIncrementR;
                    break;
                default:
                    System.Diagnostics.Trace.WriteLine("Unknown rotation option.");
                    return;
            }
            //trancation angle
            if (Math.Abs(_angle) >= 2 * Math.PI)
            {
                // Keeps the angle bounded by resetting it to 0 rather than to StartAngle.
                _angle = 0;
            }

            Invalidate();
        }

        /// <summary>
        /// Реализовать перерисовку контрола.
        /// </summary>
        /// <param name="e">флаг перерисовки</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            //enable antialiasing
            e.Graphics.SmoothingMode = (SmoothingMode)KOF_SMOOTH_MODE;

            double alpha = DEFAULT_ALPHA_START;
            double angle = _angle;
            int kofWidth = ClientRectangle.Width;
            int kofHeight = ClientRectangle.Height;
            // Uses the shorter side minus a 2px margin, so the wheel fits a non-square control.
            float height = Math.Min(kofWidth, kofHeight) - 2;
            // The pen width divides the diameter among the spokes. For example, a 30×30 control
            // gives height 28 and a width of 28/12 ≈ 2.33 with 12 spokes.
            Pen pen = new Pen(TickColor, height / _spokesCount);
            pen.EndCap = LineCap.Round;
            pen.StartCap = LineCap.Round;

            /* SMALL_RADIUS = (BIG_RADIUS - PEN_WIDTH) / golden ratio
             * --- BIG_RADIUS---> [-----------------]    
             * --- SMALL_RADIUS-> [------------]
             */
            float bigRadiusSpoke = (height - pen.Width) * 0.5f;
            // Continuing the example, the outer radius is (28 − 2.33)/2 ≈ 12.83 and the inner
            // radius is 12.83/1.618 ≈ 7.93.
            float smallRadiusSpoke = bigRadiusSpoke / KOF_GOLDEN_SECTION;

            //set crds to the center of control
            e.Graphics.TranslateTransform(kofWidth * 0.5f, kofHeight * 0.5f);
            for (int i = 0; i < _spokesCount; ++i)
            {
                //рассчет координат точек
                PointF endPoint = new PointF(smallRadiusSpoke * (float)Math.Cos(angle), smallRadiusSpoke * (float)Math.Sin(angle));
                PointF startPoint = new PointF(bigRadiusSpoke * (float)Math.Cos(angle), bigRadiusSpoke * (float)Math.Sin(angle));

                // The first spoke is fully opaque, and each later one loses _alphaDecrement.
                pen.Color = Color.FromArgb((int)alpha, TickColor);

                e.Graphics.DrawLine(pen, endPoint, startPoint);

                // Steps against the rotation so the dimmer spokes trail behind the opaque head.
                angle += _angleIncrementR * System.Convert.ToInt32(Rotation);
                // Because the divisor is the spoke count plus one, the last spoke keeps some
                // opacity. With 12 spokes it is 255 − 11·19.6 ≈ 39.
                alpha = Math.Max(alpha - _alphaDecrement, 0);
            }
        }

        //Инициализация полей переменных класса.
        private void InitMember()
        {
            // Dividing a full turn evenly places the spokes all the way round the circle.
            _angleIncrementR = 2 * Math.PI / (_spokesCount);
            _alphaDecrement = DEFAULT_ALPHA_START / (_spokesCount + 1);
            _angle = _startAngle * KOF_CONVERT_ANGLE;

            Invalidate();
        }

        public bool Progress
        {
            get
            {
                return _paintTimer.Enabled;
            }
            set
            {
                // Assigning true while the timer already runs still goes through Start, which
                // resets the position.
                if (true == value)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
        }

        //Включить прогрессбар.
        private void Start()
        {
            // Each start begins from StartAngle rather than from where the last run stopped.
            _angle = _startAngle * KOF_CONVERT_ANGLE;
            _paintTimer.Interval = Interval;
            _paintTimer.Enabled = true;
        }

        //Выключить прогрессбар.
        private void Stop()
        {
            _paintTimer.Enabled = false;
        }

        #endregion ProgressImplementation

        #region Component Code

        // Overridden dispose method
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, before the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Component Required Code
        System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion // Component Code
    }
}
