/// <summary>
/// Mesh forms a shape can build: fill, tube, box or ribbon.
/// </summary>
public enum MeshShapeType {
	Fill,
	Tube,
	Box,
	Ribbon
}
