/*
 * Converts figures to and from XML-serializable data. The figure type is stored as the short class
 * name and is resolved on loading in the Figures.Implementation namespace. A figure that cannot be
 * rebuilt is traced and becomes null, so loaded arrays may contain nulls.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Misc.Array;

namespace Figures.Serialization
{
	static class FigureFactory
	{
		const string FIGURE_TYPE = "Figures.Implementation.{0}";
		public static IFigure[] FiguresFromData(FiguresData data)
		{
			if (data == null)
			{
				return null;
			}
			return data.Figures.ConvertAll(figureData => FigureFromData(figureData));
		}
		public static IFigure FigureFromData(FigureData data)
		{
			try
			{
				// Passing true makes an unknown type name throw, and the catch below turns that
				// into a null figure.
				var type = Type.GetType(String.Format(FIGURE_TYPE, data.FigureType), true);
				var figure = Activator.CreateInstance(type) as AbstractFigure;
				figure.Setup(data.Vertices.ConvertAll(vertexData => vertexFromData(vertexData)).ToList());
				figure.Id = data.Id;
				figure.Caption = data.Caption;
				figure.Guid = data.Guid;
				return figure;
			}
			catch (Exception e)
			{
				DRAREREX.Misc.ExceptionHelper.Trace(e);
			}
			return null;
		}
		private static Vertex vertexFromData(VertexData data)
		{
			return new Vertex(data.X, data.Y);
		}

		public static FiguresData FiguresToData(IFigure[] figures)
		{
			return new FiguresData()
			{
				Figures = figures.ConvertAll(figure => FigureToData(figure))
			};
		}
		public static FigureData FigureToData(IFigure figure)
		{
			return new FigureData()
			{
				Id = figure.Id,
				Caption = figure.Caption,
				Guid = figure.Guid,
				FigureType = figure.GetType().Name,
				Vertices = (figure as AbstractFigure) != null ? (figure as AbstractFigure).KeyVertices.ConvertAll(vertex => vertexToData(vertex)).ToArray() : null
			};
		}
		private static VertexData vertexToData(Vertex vertex)
		{
			return new VertexData()
			{
				X = vertex.X,
				Y = vertex.Y
			};
		}
	}
	public class VertexData
	{
		public double X;
		public double Y;
	}
	public class FigureData
	{
		public string Id;
		public string FigureType;
		public string Caption;
		public Guid Guid;
		/// <summary>
		/// Serializes each vertex as a repeated Vertex element, with no wrapping array element.
		/// </summary>
		[XmlElement("Vertex")]
		public VertexData[] Vertices;
	}
	public class FiguresData
	{
		[XmlElement("Figure")]
		public FigureData[] Figures;
	}
}
