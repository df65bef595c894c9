// Color, Size, Point and Rectangle are System.Drawing's throughout the library.
global using System.Drawing;
