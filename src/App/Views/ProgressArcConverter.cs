/*
 * Draws a circular progress ring with a centered label as a DrawingBrush from a bound double.
 * Convert parses the parameter into a width, an optional color and an optional stroke, stores them
 * in instance fields, and calls CreateBrush. CreateBrush opens a DrawingGroup and hands it to
 * PrintBack, which draws either a grey track plus a colored ring sector built by DrawArc and
 * Polar2XY, or, once fill equals the total, a full ring with completion text. PrintBack closes the
 * drawing context itself. Geometry, colors and label text live in fields, so each call depends on
 * state left by the previous one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace App.Views
{
    internal sealed class ProgressArcConverter: IValueConverter
    {
        /// <summary>
        /// Center and radius are recomputed from the width on each Convert and read from here by
        /// PrintBack and DrawArc, not passed as arguments.
        /// </summary>
        Point center;
        double radius;
        /// <summary>
        /// Ring thickness, replaced by the optional third parameter token and kept for later calls;
        /// start is the fixed 0 passed down as the inner-radius offset.
        /// </summary>
        double stroke = 10;
        double start = 0;
        /// <summary>
        /// Fill threshold: at 60 or more PrintBack paints the sector with mainbrush, below it with
        /// backbrush; a color parameter gives both the same color.
        /// </summary>
        double end= 60;
        SolidColorBrush backbrush;//背景和引用画刷
        SolidColorBrush mainbrush;//主画笔
        SolidColorBrush mainbrush2;//中间文字画笔
        int fonsize = 80;
        Typeface typeface;
        string text;
        /// <summary>
        /// Defaults are a red sector and a white label until a parameter supplies a color.
        /// </summary>
        public ProgressArcConverter()
        {
            this.mainbrush2 = new SolidColorBrush(Colors.White);
            this.mainbrush = new SolidColorBrush(Colors.Red);

            this.backbrush = new SolidColorBrush(Colors.Red);
            typeface = new Typeface(new FontFamily("微软雅黑"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be a boxed double (a boxed int fails this test) and parameter a non-empty
            // string such as "200 #FF8800 12".
            if (!((value is double) && (!string.IsNullOrEmpty((string)parameter))))
            {
                throw new ArgumentException();
            }
            // Tokens are width, optional #RRGGBB color and optional integer stroke; splitting on
            // single spaces turns doubled spaces into empty tokens.
            string[] paras = parameter.ToString().Split(' ');
            double fill = (double)value;
            double width = double.Parse(paras[0]);
            // A width of 200 gives radius 100 and center (100,100).
            radius = width / 2;
            center = new Point(radius, radius);
            if (paras.Length >= 2) {
                // Skips the first character and reads three two-digit hex pairs, so "#FF8800"
                // gives 255, 136, 0; the token needs at least seven characters.
                byte[] argb = Enumerable.Range(0, 3)
             .Select(i => System.Convert.ToByte(paras[1].Substring(1 + 2 * i, 2), 16))
             .ToArray();
                this.backbrush = new SolidColorBrush(Color.FromRgb(argb[0], argb[1], argb[2]));
                this.mainbrush = new SolidColorBrush(Color.FromRgb(argb[0], argb[1], argb[2]));                               
            }
            if (paras.Length >= 3)
            {
                string strsize = paras[2];
                this.stroke = int.Parse(strsize);
            }
            // Total is 100, so fill is read as a percentage; the radius goes in as both cx and cy,
            // the stroke as orind and start as sk.
            return CreateBrush(fill, 100, radius, radius, stroke, start);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Angles are degrees measured clockwise from straight up, since screen Y grows downward:
        /// center (100,100), distance 109, angle 90 gives (209,100).
        /// </summary>
        Point Polar2XY(Point center, double distance, double angle)
        {
            return new Point()
            {
                X = Math.Sin(angle * Math.PI / 180) * distance + center.X,
                Y = center.Y - Math.Cos(angle * Math.PI / 180) * distance,
            };
        }

        /// <summary>
        /// Builds a closed ring sector: a clockwise outer arc from start to stop, a line inward to
        /// stop2, a counterclockwise inner arc back to start2, then closing returns to start. slice
        /// sets IsLargeArc on both arcs so sweeps over 180 degrees take the long way.
        /// </summary>
        Geometry DrawArc(Point start, Point stop, Point start2, Point stop2, double radius, double radius2, bool slice) 
        {
            var pathfigure = new PathFigure();
            pathfigure.IsClosed = true;

            pathfigure.StartPoint = start;
            pathfigure.Segments.Add(new ArcSegment()
            {
                Point = stop,
                IsLargeArc = slice,
                Size = new Size(radius, radius),
                SweepDirection = SweepDirection.Clockwise
            });
            pathfigure.Segments.Add(new LineSegment() { Point = stop2 });
            pathfigure.Segments.Add(new ArcSegment()
            {
                Point = start2,
                IsLargeArc = slice,
                Size = new Size(radius2, radius2),
                SweepDirection = SweepDirection.Counterclockwise
            });
            var pathgeometry = new PathGeometry();
            pathgeometry.Figures.Add(pathfigure);
            return pathgeometry;
        }

        /// <summary>
        /// Here radius receives the stroke and orind the start offset. With width 200, stroke 10
        /// and fill 75: cx becomes 104, outer radius 109, inner radius 109 - 15 + 0 = 94, percent
        /// 0.75, angle 270, so the large-arc flag is set and the label is "75%". A percent under
        /// 0.01 replaces the label with fixed timeout text. Points are placed around the center
        /// field, not around cx and cy.
        /// </summary>
        Geometry DrawArc(double value, double total,double cx,double cy,double radius,double orind) 
        {
            cx = cx + 4;
            cy = cy + 4;
            radius = radius + 5;
            bool large = false;
            double percent = value / total;
            if(percent<0.01)
                this.text = "已超时";
            else
                this.text = string.Format("{0}%", Math.Round(percent*100));
            double angle = percent * 360;
            if (angle > 180)
            {
                large = true;
            }
            double outerradius = cx+5;
            double innerradius = cx + 5-radius+orind;

            var start = Polar2XY(center, outerradius, 0);
            var stop = Polar2XY(center, outerradius, angle);

            var start2 = Polar2XY(center, innerradius, 0);
            var stop2 = Polar2XY(center, innerradius, angle);

            

            Geometry geo;
            geo=DrawArc(start, stop, start2, stop2, outerradius, innerradius, large);
            return geo;
        }


        /// <summary>
        /// Full progress takes the else branch because a 360-degree sector would have identical
        /// start and end points, and an arc between identical points draws nothing. DrawGeometry
        /// must run before the FormattedText is built, because DrawArc is what sets the text field.
        /// </summary>
        void PrintBack(DrawingContext dc, double fill, double total, double cx, double cy, double orind, double sk) 
        {
            if (fill != total)
            {
                SolidColorBrush brush;
                if (fill >= end)
                {
                    brush = this.mainbrush;
                }
                else
                {
                    brush = this.backbrush;
                }

                // Grey track circle whose pen width equals the stroke.
                dc.DrawEllipse(null, new Pen(new SolidColorBrush(Color.FromRgb(0xdd, 0xdf, 0xe1)), orind), center, cx, radius);//当前圈作为背景色
                dc.DrawGeometry(brush, new Pen(), DrawArc(fill, total, cx, cy, orind, sk));//带百分比增长的圈圈

                FormattedText ft = new FormattedText(text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                this.typeface,
                fonsize,
                this.mainbrush2);

                Point pointText;
                // Centers the label using its measured width and height.
                pointText = new Point(center.X - (ft.Width / 2), center.Y - ft.Height / 2.0);

                dc.DrawText(ft, pointText);

            }
            else
            {
                dc.DrawEllipse(null, new Pen(this.mainbrush, orind), center, cx, cy);//当前圈作为背景色                
                FormattedText ft = new FormattedText("读取已完成",
                System.Globalization.CultureInfo.CurrentCulture,FlowDirection.LeftToRight,
                this.typeface,fonsize,this.mainbrush2);

                Point pointText;
                pointText = new Point(center.X - (ft.Width / 2), center.Y - ft.Height / 2.0);

                dc.DrawText(ft, pointText);
            }
            // Closing commits the drawing, so callers receive finished content and must not draw
            // into this context afterward.
            dc.Close();

        }

        /// <summary>
        /// Renders the same drawing into a DrawingVisual instead of a brush.
        /// </summary>
        Visual CreateVisual(double fill, double total, double cx, double cy, double orind, double sk) 
        {           
            var dv = new DrawingVisual();
            var dc = dv.RenderOpen();

            PrintBack(dc, fill, total, cx, cy, orind, sk);

            return dv;
        }

        /// <summary>
        /// The DrawingGroup filled by PrintBack becomes the brush content.
        /// </summary>
        Brush CreateBrush(double fill, double total, double cx, double cy, double orind, double sk)
        {           
            DrawingGroup group = new DrawingGroup();
            DrawingContext dc = group.Open();
            PrintBack(dc, fill, total, cx, cy, orind, sk);
            DrawingBrush brush =new DrawingBrush(group);
            return brush;
        }
    }
}
