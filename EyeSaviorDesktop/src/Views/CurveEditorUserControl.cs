/*
 * Builds the chart in code: a MAX_X by MAX_Y canvas with axis labels and a legend, one draggable
 * ellipse handle per point, and two polylines. On Loaded it registers itself with its view model
 * as the editor's actions, then loads the derived class's initial points; Revert reloads them and
 * GetPoints hands out the current ones. Dragging moves a handle live, but the curve is recomputed
 * only when the button is released, through the derived CalculateCollection on a worker thread,
 * and is then drawn on the UI thread. Lux maps to x on a log10 scale from 1 to 100000, and value
 * maps to y linearly between MinValue and MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop.ViewModels;
using log4net;
using Prism.Mvvm;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// Edits calibration points on a chart of lux (log scale) against value: the points can be
    /// dragged, and the curve the service approximates through them is drawn, with the adjusted
    /// curve beside it when the adjustment is not neutral.
    /// </summary>
    public abstract class CurveEditorUserControl : UserControl, ICurveEditorActions
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CurveEditorUserControl));

        protected const double MAX_X = 480;
        protected const double MAX_Y = 260;
        private const double MIN_LUX = 1;
        private const double MAX_LUX = 100000;
        /// <summary>
        /// Samples per drawn curve, spread evenly in x, and so evenly in log lux from 1 to 100000.
        /// </summary>
        private const int CURVE_SAMPLES = 60;
        private const double HANDLE_SIZE = 10;

        protected readonly Border CurveCanvasArea;
        protected readonly Canvas ChartCanvas;

        private readonly Polyline _curve = new Polyline { Stroke = Brushes.SteelBlue, StrokeThickness = 2 };
        private readonly Polyline _adjustedCurve = new Polyline { Stroke = Brushes.DarkOrange, StrokeThickness = 2 };
        private readonly List<Ellipse> _handles = new List<Ellipse>();
        /// <summary>
        /// The points as they were loaded, kept so Revert can restore them.
        /// </summary>
        private CalibrationCurvePoint[] _initialData;
        private List<CalibrationCurvePoint> _points = new List<CalibrationCurvePoint>();
        /// <summary>
        /// Index of the handle being dragged, or -1 when there is none; the canvas mouse handlers
        /// do nothing while it is negative.
        /// </summary>
        private int _dragged = -1;

        protected CurveEditorUserControl()
        {
            // ClipToBounds keeps handles and curve segments that lie past the edges from being
            // drawn outside the chart.
            ChartCanvas = new Canvas { Width = MAX_X, Height = MAX_Y, Background = Brushes.White, ClipToBounds = true };
            ChartCanvas.MouseMove += ChartCanvas_MouseMove;
            ChartCanvas.MouseLeftButtonUp += ChartCanvas_MouseLeftButtonUp;
            CurveCanvasArea = new Border { Child = ChartCanvas, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };

            var legend = new WrapPanel();
            // The legend texts use the curves' own brushes, so each text matches its line colour.
            legend.Children.Add(new TextBlock { Text = Properties.Resources.ApproximatedCurve, Foreground = _curve.Stroke, Margin = new Thickness(0, 0, 12, 0) });
            legend.Children.Add(new TextBlock { Text = Properties.Resources.AdjustedApproximatedCurve, Foreground = _adjustedCurve.Stroke });
            var layout = new DockPanel();
            // ValueAxisLabel is virtual and is read here in the base constructor, so an override
            // must not depend on anything a derived constructor sets.
            var valueAxis = new TextBlock { Text = ValueAxisLabel };
            var luxAxis = new TextBlock { Text = Properties.Resources.Lux, HorizontalAlignment = HorizontalAlignment.Right };
            DockPanel.SetDock(valueAxis, Dock.Top);
            DockPanel.SetDock(legend, Dock.Bottom);
            DockPanel.SetDock(luxAxis, Dock.Bottom);
            layout.Children.Add(valueAxis);
            layout.Children.Add(legend);
            layout.Children.Add(luxAxis);
            // Added last, so the DockPanel's last-child fill gives the bordered canvas the
            // remaining space.
            layout.Children.Add(CurveCanvasArea);
            Content = layout;

            // Sets DataContext to the view model named after the concrete view type; the Loaded
            // steps and the InitalData overrides read it.
            ViewModelLocator.SetAutoWireViewModel(this, true);
            Loaded += (s, e) =>
            {
                // Registration comes first, so the page's Apply and Revert reach this editor; the
                // chart is then built from InitalData, which the derived class reads through
                // DataContext.
                CurveEditorUserControl_Loaded(s, e);
                InitializeChart();
            };
        }

        /// <summary>
        /// The points the editor starts from, and returns to on Revert.
        /// </summary>
        protected abstract CalibrationCurvePoint[] InitalData { get; }

        /// <summary>
        /// The curve through the points at each lux, with a leading extra element; may be called
        /// off the UI thread.
        /// </summary>
        protected abstract ApproximatedValueArrays CalculateCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray);

        protected virtual string ValueAxisLabel => Properties.Resources.Brightness;

        /// <summary>
        /// Brightness defaults give a value range of 0 to 1; the temperature editor overrides this
        /// with 1000 to 10000.
        /// </summary>
        protected virtual double MinValue => 0;

        protected virtual double MaxValue => 1;

        protected virtual void CurveEditorUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a matching view model nothing is registered, and the page's commands have no
            // editor to call.
            if (DataContext is CurveEditorUserControlViewModel vm)
            {
                vm.CurveEditorActions = this;
            }
        }

        protected virtual void InitializeChart()
        {
            // Loaded can fire again when the control is reattached; clearing first keeps the
            // polylines from being added twice, and DrawHandles rebuilds the handles.
            ChartCanvas.Children.Clear();
            ChartCanvas.Children.Add(_curve);
            ChartCanvas.Children.Add(_adjustedCurve);
            // Read on every load and kept for Revert, so Revert returns to the model's points as
            // they were when the editor last loaded.
            _initialData = InitalData;
            InitDataPreset(_initialData);
        }

        /// <summary>
        /// Replaces the points being edited, e.g. with a preset.
        /// </summary>
        protected void InitDataPreset(CalibrationCurvePoint[] points)
        {
            // Builds new point objects from each X and Y rather than holding the given ones.
            _points = points.Select(p => new CalibrationCurvePoint { X = p.X, Y = p.Y }).ToList();
            DrawHandles();
            UpdateCurve();
        }

        public void Revert()
        {
            InitDataPreset(_initialData);
        }

        public CalibrationCurvePoint[] GetPoints()
        {
            // Returns new points, so the caller's array is separate from the editor's list;
            // UpdateCurve uses this to take a fixed snapshot before going off the UI thread.
            return _points.Select(p => new CalibrationCurvePoint { X = p.X, Y = p.Y }).ToArray();
        }

        protected double ValToX(double lux)
        {
            // Lux 1 maps to 0, lux 100 to 480 × 2/5 = 192, and lux 100000 to 480; lux below 1,
            // including 0, is clamped to the left edge.
            return MAX_X * (Math.Log10(Math.Max(lux, MIN_LUX)) - Math.Log10(MIN_LUX)) / (Math.Log10(MAX_LUX) - Math.Log10(MIN_LUX));
        }

        protected double ValToY(double value)
        {
            // Inverted, because canvas y grows downward: with a range of 0 to 1, the value 0.25
            // gives 260 × 0.75 = 195.
            return MAX_Y * (1 - (value - MinValue) / (MaxValue - MinValue));
        }

        private double XToVal(double x)
        {
            // Inverse of ValToX: x 96 gives 10^(96/480 × 5) = 10^1 = 10 lux.
            return Math.Pow(10, Math.Log10(MIN_LUX) + x / MAX_X * (Math.Log10(MAX_LUX) - Math.Log10(MIN_LUX)));
        }

        private double YToVal(double y)
        {
            // Inverse of ValToY; a y outside 0..MAX_Y gives a value outside the range, which the
            // drag code clamps.
            return MinValue + (1 - y / MAX_Y) * (MaxValue - MinValue);
        }

        private void DrawHandles()
        {
            // Old handles are removed before rebuilding, since a new preset can have a different
            // number of points.
            _handles.ForEach(h => ChartCanvas.Children.Remove(h));
            _handles.Clear();
            for (int i = 0; i < _points.Count; i++)
            {
                // Copied on each iteration, because a for-loop variable is shared by all the
                // lambdas; capturing i would give every handler its final value.
                int index = i;
                var handle = new Ellipse { Width = HANDLE_SIZE, Height = HANDLE_SIZE, Fill = Brushes.SteelBlue, Cursor = Cursors.Hand };
                handle.MouseLeftButtonDown += (s, e) =>
                {
                    _dragged = index;
                    // The canvas takes the capture because its MouseMove and MouseLeftButtonUp
                    // drive the drag, so the drag goes on when the pointer leaves the handle.
                    ChartCanvas.CaptureMouse();
                    e.Handled = true;
                };
                _handles.Add(handle);
                ChartCanvas.Children.Add(handle);
                PlaceHandle(index);
            }
        }

        private void PlaceHandle(int index)
        {
            // Offset by half the handle size, so the ellipse is centred on the point.
            Canvas.SetLeft(_handles[index], ValToX(_points[index].X) - HANDLE_SIZE / 2);
            Canvas.SetTop(_handles[index], ValToY(_points[index].Y) - HANDLE_SIZE / 2);
        }

        /// <summary>
        /// A point moves only between its neighbours' lux, so the lux levels stay increasing; the
        /// first point stays at lux 0.
        /// </summary>
        private void ChartCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragged < 0)
            {
                return;
            }
            var position = e.GetPosition(ChartCanvas);
            var point = _points[_dragged];
            // Y is clamped to MinValue..MaxValue, so dragging above the chart gives MaxValue.
            point.Y = (float)Math.Max(MinValue, Math.Min(MaxValue, YToVal(position.Y)));
            // Only points after the first move in lux; the first point keeps its X.
            if (_dragged > 0)
            {
                // The bounds keep about 1% between neighbours: with neighbours at 100 and 1000
                // lux, X stays within 101.01 to about 990.1; the last point may go up to MAX_LUX.
                double low = _points[_dragged - 1].X * 1.01 + 0.01;
                double high = _dragged + 1 < _points.Count ? _points[_dragged + 1].X / 1.01 : MAX_LUX;
                point.X = (float)Math.Max(low, Math.Min(high, XToVal(position.X)));
            }
            // Only the handle moves during a drag; the curve is recomputed on release, so there is
            // one CalculateCollection call per drag.
            PlaceHandle(_dragged);
        }

        private void ChartCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragged >= 0)
            {
                _dragged = -1;
                ChartCanvas.ReleaseMouseCapture();
                UpdateCurve();
            }
        }

        /// <summary>
        /// Asks the service for the curve off the UI thread and draws it when it arrives.
        /// </summary>
        private void UpdateCurve()
        {
            var points = GetPoints();
            // Division is in double because MAX_X is double: i = 0 gives 1 lux, and i = 59 gives x
            // 480, which is 100000 lux.
            var lux = Enumerable.Range(0, CURVE_SAMPLES)
                .Select(i => (float)XToVal(MAX_X * i / (CURVE_SAMPLES - 1))).ToArray();
            // Each update starts its own task and draws when that task finishes, so the last
            // result to arrive is the one left on screen.
            Task.Run(() =>
            {
                try
                {
                    var values = CalculateCollection(points, lux);
                    // Polylines may be changed only on the UI thread, hence the dispatch.
                    Dispatcher.BeginInvoke((Action)(() => DrawCurves(lux, values)));
                }
                catch (Exception e)
                {
                    // A failed calculation is only logged, and the curves keep their last drawing.
                    Log.Error("Could not calculate the curve", e);
                }
            });
        }

        private void DrawCurves(float[] lux, ApproximatedValueArrays values)
        {
            // Two curves are drawn only when the adjustment is not neutral and the raw array
            // exists; otherwise the blue curve shows AdjustedArray and the orange one is emptied.
            bool adjusted = !values.IsAdjustmentNeutral && values.NonAdjustedArray != null;
            _curve.Points = ToPoints(lux, adjusted ? values.NonAdjustedArray : values.AdjustedArray);
            _adjustedCurve.Points = adjusted ? ToPoints(lux, values.AdjustedArray) : new PointCollection();
        }

        /// <summary>
        /// The value arrays lead with an extra element, so value i + 1 belongs to lux i.
        /// </summary>
        private PointCollection ToPoints(float[] lux, float[] values)
        {
            // Each values array needs at least lux.Length + 1 elements, for example 61 for 60
            // samples.
            return new PointCollection(lux.Select((l, i) => new Point(ValToX(l), ValToY(values[i + 1]))));
        }
    }
}
