using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace oMaE.Content
{
    /// <summary>
    /// Reads a Wavefront .obj mesh (v, vt, vn and f lines, every face corner as v/vt/vn) for
    /// ModelProcessor. MonoGame's own model importers need a newer C library than this machine has.
    /// </summary>
    [ContentImporter(".obj", DisplayName = "Obj Importer - oMaE", DefaultProcessor = "ModelProcessor")]
    public class ObjImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            List<Vector2> uvs = new List<Vector2>();
            List<Vector3> normals = new List<Vector3>();
            MeshBuilder builder = MeshBuilder.StartMesh(Path.GetFileNameWithoutExtension(filename));
            // .obj faces wind counter-clockwise, XNA's front faces clockwise.
            builder.SwapWindingOrder = true;
            builder.SetMaterial(new BasicMaterialContent());
            int normal = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());
            int uv = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));

            foreach (string line in File.ReadAllLines(filename))
            {
                string[] p = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0) continue;
                switch (p[0])
                {
                    case "v": builder.CreatePosition(Number(p[1]), Number(p[2]), Number(p[3])); break;
                    // .obj counts v from the bottom of the image, XNA from the top.
                    case "vt": uvs.Add(new Vector2(Number(p[1]), 1 - Number(p[2]))); break;
                    case "vn": normals.Add(new Vector3(Number(p[1]), Number(p[2]), Number(p[3]))); break;
                    case "f":
                        // A polygon is cut into a fan of triangles around its first corner.
                        for (int i = 2; i + 1 < p.Length; i++)
                            foreach (string corner in new[] { p[1], p[i], p[i + 1] })
                            {
                                string[] index = corner.Split('/');
                                builder.SetVertexChannelData(uv, uvs[int.Parse(index[1]) - 1]);
                                builder.SetVertexChannelData(normal, normals[int.Parse(index[2]) - 1]);
                                builder.AddTriangleVertex(int.Parse(index[0]) - 1);
                            }
                        break;
                }
            }
            return builder.FinishMesh();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
