/*
 * Brightness curve editor that adds three preset curves to the chart's context menu and a marker
 * showing the last measured lux against the current monitor brightness. The view model receives
 * this control as its CurveEditorActions and moves the marker through UpdateValuesPointPosition;
 * curve values are computed by CommonModel.CalculateBrightnessCollection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop.Properties;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    public class BrightnessCurveEditorUserControl : CurveEditorUserControl, IBrightnessCurveEditorActions
    {
        /// <summary>
        /// -1 means no reading yet; InitializeChart then keeps the marker collapsed.
        /// </summary>
        private double LastLux = -1;
        private double MonitorBrightness = -1;

        protected override CalibrationCurvePoint[] InitalData =>
            ((BrightnessCurveEditorUserControlViewModel)DataContext).CommonModel.CurvePoints.ToArray();

        protected override void CurveEditorUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The menu comes from application resources under the key "ContextMenu"; its item
            // order fixes which handler belongs to which preset.
            CurveCanvasArea.ContextMenu = Application.Current.Resources[nameof(CurveCanvasArea.ContextMenu)] as ContextMenu;
            ((MenuItem)CurveCanvasArea.ContextMenu.Items[0]).Click += (d, e) =>
            {
                var luxList = new System.Collections.Generic.List<float>();
                var valList = new System.Collections.Generic.List<float>();

                // Lux runs over the powers of two 2 to 4096, with brightness rising linearly from
                // 1/12 to 1.
                for (int i = 1; i < 13; i++)
                {
                    float lux = Convert.ToSingle(Math.Pow(2, i));
                    float val = i / 12f;
                    luxList.Add(lux);
                    valList.Add(val);

                }

                // The first value is repeated at the front, giving 13 values for the 12 lux
                // levels.
                valList.Insert(0, valList[0]);

                InitDataPreset(CalibrationCurvePoint.FromArrays(luxList.ToArray(), valList.ToArray()));
            };

            ((MenuItem)CurveCanvasArea.ContextMenu.Items[1]).Click += (d, e) =>
                InitDataPreset(CalibrationCurvePoint.FromArrays(EyeSaviorCommon.Constants.DEFAULT_LUX_LEVELS, EyeSaviorCommon.Constants.DEFAULT_BRIGHTNESS_VALUES));

            ((MenuItem)CurveCanvasArea.ContextMenu.Items[2]).Click += (d, e) =>
            {
                var luxList = new System.Collections.Generic.List<float>();
                var valList = new System.Collections.Generic.List<float>();

                for (int i = 1; i < 13; i++)
                {
                    float lux = Convert.ToSingle(Math.Pow(2, i));
                    // Logarithmic preset: at 2 lux it gives (9.9323·0.693+27.059)/100 ≈ 0.339, at
                    // 1024 about 0.959, and from 1254 lux upward (2048 and 4096 here) a flat 1.
                    float val = lux < 1254 ? Convert.ToSingle((9.932299613952637 * Math.Log(lux) + 27.05900001525879) / 100) : 1f;
                    luxList.Add(lux);
                    valList.Add(val);

                }

                valList.Insert(0, valList[0]);

                InitDataPreset(CalibrationCurvePoint.FromArrays(luxList.ToArray(), valList.ToArray()));
            };


            if (DataContext != null)
            {
                var vm = (DataContext as BrightnessCurveEditorUserControlViewModel);
                // Handing itself to the view model lets the view model move the marker through
                // IBrightnessCurveEditorActions.
                vm.CurveEditorActions = this;
                // Cached so InitializeChart can place the marker once the chart exists.
                LastLux = vm.LastLux;
                MonitorBrightness = vm.MonitorBrightness;
            }
        }


        private CurrentValuePoint? _currentValuePoint;
        /// <summary>
        /// The marker is added after the base chart so it is drawn over it.
        /// </summary>
        protected override void InitializeChart()
        {
            base.InitializeChart();

            _currentValuePoint = new CurrentValuePoint();
            ChartCanvas.Children.Add(_currentValuePoint);
            if (LastLux >= 0)
            {
                UpdateValuesPointPosition(LastLux, MonitorBrightness);
            }
            else
            {
                _currentValuePoint.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The arguments are stored first, so a later InitializeChart places the marker at the
        /// newest values.
        /// </summary>
        public void UpdateValuesPointPosition(double LastLux, double MonitorBrightnessPrc)
        {
            this.LastLux = LastLux;
            MonitorBrightness = MonitorBrightnessPrc;

            // Before the first layout ActualWidth is 0, so Measure is run to get a usable
            // DesiredSize for centring.
            if (_currentValuePoint!.ActualWidth == 0)
            {
                _currentValuePoint?.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }

            // Half the marker size is subtracted so its centre sits on the value.
            var x = ValToX(LastLux) - _currentValuePoint.DesiredSize.Width / 2;
            var y = ValToY(MonitorBrightnessPrc) - _currentValuePoint.DesiredSize.Height / 2;

            Canvas.SetLeft(_currentValuePoint, Math.Min(x, MAX_X));
            Canvas.SetTop(_currentValuePoint, y);

            if (_currentValuePoint.Visibility == Visibility.Collapsed)
            {
                _currentValuePoint.Visibility = Visibility.Visible;
            }
            // Readings beyond the chart's right edge are pinned to MAX_X and faded to 0.2 opacity.
            if (x > MAX_X)
            {
                _currentValuePoint.Opacity = 0.2;
            }
            else
            {
                _currentValuePoint.Opacity = 1.0;
            }

            // The horizontal move takes one second and the vertical move half a second.
            var animX = new DoubleAnimation()
            {
                To = Math.Min(x, MAX_X),
                Duration = new Duration(TimeSpan.FromSeconds(1))
            };
            var animY = new DoubleAnimation()
            {
                To = y,
                Duration = new Duration(TimeSpan.FromMilliseconds(500))
            };

            _currentValuePoint.BeginAnimation(Canvas.LeftProperty, animX);
            _currentValuePoint.BeginAnimation(Canvas.TopProperty, animY);
        }

        protected override ApproximatedValueArrays CalculateCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            CommonModel? commonModel = null;
            // DataContext is a dependency property, so it is read on the UI thread through
            // Dispatcher.Invoke, which lets this be called from another thread.
            Application.Current.Dispatcher.Invoke(() => commonModel = (DataContext as CurveEditorUserControlViewModel)
                ?.CommonModel);

            return commonModel!.CalculateBrightnessCollection(curvePoints, luxArray);
        }
    }
}
