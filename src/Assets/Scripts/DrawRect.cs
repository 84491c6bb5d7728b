/*
 * Draws filled, outlined polygons over the screen with immediate-mode GL. Start builds a blended,
 * unlit material and projects each area's vertex Transforms to screen positions once. While
 * SetDrawRectActive has turned drawing on, OnGUI passes each area with three to six vertices to
 * DrawPolygon. DrawPolygon fills the area as a triangle strip at 10% opacity, and DrawLine then
 * outlines it. SetColor recolors one area by index, and Instance is set only once Start has run.
 */
using System;
using UnityEngine;

public class DrawRect : MonoBehaviour
{

    /// <summary>
    /// One area: point holds the vertex Transforms set in the inspector, and points holds their
    /// screen positions, filled in Start, which is why it is not serialized. The vertices must be
    /// ordered as a triangle strip, alternating between the two sides of the shape.
    /// </summary>
    [Serializable]
    public struct DrawRectData
    {
        public Color areaclr;//区域框的颜色
        public Color clr;//直线的颜色
        [NonSerialized]
        public Vector2[] points;//顶点坐标
        public Transform[] point;//顶点
    }
    private static DrawRect instance;
    public DrawRectData[] drawRectData;

    private Material rectMat;
    private bool isDraw = false;
    public static DrawRect Instance
    {
        get { return instance; }
    }
    void Start()
    {
        //添加单例
        instance = this;
        // The material is built from inline ShaderLab that blends by source alpha, writes no depth
        // and culls no faces, so the per-vertex GL colors blend with what is behind them and both
        // triangle windings show.
        rectMat = new Material("Shader \"Lines/Colored Blended\" {" +
	            "SubShader { Pass { " +
	            "    Blend SrcAlpha OneMinusSrcAlpha " +
	            "    ZWrite Off Cull Off Fog { Mode Off } " +
	            "    BindChannels {" +
                "     Bind \"vertex\", vertex Bind \"color\", color }" +
	            "} } }");
        // HideAndDontSave keeps the material and its shader out of the hierarchy, out of scene
        // saves and out of unused-asset unloading.
        rectMat.hideFlags = HideFlags.HideAndDontSave;
        rectMat.shader.hideFlags = HideFlags.HideAndDontSave;
        for (int i = 0; i < drawRectData.Length; i++)
        {
            // Screen positions are taken only once, here, so later moves of the camera or the
            // Transforms do not change what is drawn. The z value is dropped, because
            // GL.LoadPixelMatrix draws in pixels with the origin at the bottom left, as
            // WorldToScreenPoint returns.
            drawRectData[i].points = new Vector2[drawRectData[i].point.Length];
            for (int j = 0; j < drawRectData[i].point.Length; j++)
            {
                drawRectData[i].points[j] = new Vector2(this.camera.WorldToScreenPoint(drawRectData[i].point[j].position).x, this.camera.WorldToScreenPoint(drawRectData[i].point[j].position).y);
            }
            // Only the outline color is forced opaque; SetColor later copies its color, alpha
            // included, into both fields.
            drawRectData[i].clr.a = 1;//设置线颜色Alpha为255
        }

    }

    /// <summary>
    /// num indexes drawRectData directly. Fill and outline get the same color, though DrawPolygon
    /// still lowers the fill alpha to 0.1 when drawing.
    /// </summary>
    public void SetColor(Color col, int num)
    {
        drawRectData[num].areaclr = col;
        drawRectData[num].clr = col;
    }
    public void SetDrawRectActive(bool isdraw)
    {
        isDraw = isdraw;
    }
    void OnGUI()
    {
        if (!isDraw)
        {
            return;
        }
        if (drawRectData.Length == 0)
        {
            Debug.LogError("DrawRect：没有设置任何地图参数！");
            return;
        }
        for (int i = 0; i < drawRectData.Length; i++)
        {
            // Areas with fewer than 3 or more than 6 vertices are skipped with an error on each
            // GUI call, since DrawLine reads indices up to 5 and handles only these counts.
            if (drawRectData[i].point.Length > 6|| drawRectData[i].point.Length < 3)
            {
                Debug.LogError("DrawRect：点数过多或过少无法绘图，跳过该区域");
                continue; 
            }
            DrawPolygon(drawRectData[i].points, drawRectData[i].areaclr, drawRectData[i].clr);
        }
    }

    private void DrawPolygon(Vector2[] points, Color areaclr, Color clr)
    {
        rectMat.SetPass(0);//激活材质
        GL.PushMatrix(); //调用Push()之后(变换在堆栈顶部进行 变换修改并不影响原始矩阵)， 如果修改了原始矩阵，那么修改也会被应用在PushMatrix()之前的状态上
        // areaclr is a copy, so the 0.1 fill alpha applies to this draw only and the stored color
        // keeps its own alpha.
        areaclr.a = 0.1f;
        GL.LoadPixelMatrix(); //相当于GL.LoadOrtho() 且2D坐标变为屏幕坐标

        //绘制区域
        GL.Begin(GL.TRIANGLE_STRIP);//开启绘制模式
        GL.Color(areaclr);//设置颜色
        // A strip makes a triangle from each run of three consecutive points, e.g. four points
        // give triangles 0-1-2 and 1-2-3; this is why the vertices must alternate sides.
        for (int i = 0; i < points.Length; i++)
        {
            GL.Vertex3(points[i].x, points[i].y, 0);//设置顶点

        }
        GL.End();//结束
        //绘制边界线
        DrawLine(points, clr);
        GL.PopMatrix();
    }

    /// <summary>
    /// Outlines a strip-ordered polygon: edge 0-1, the chain of even indices along one side, the
    /// chain of odd indices along the other, and the edge between the last two points. For example,
    /// five points give 0-1, 0-2, 2-4, 1-3 and 3-4. Edges 0-1 and 0-2 are drawn for every count
    /// before the count is checked.
    /// </summary>
    private void DrawLine(Vector2[] points, Color clr)
    {
        GL.Begin(GL.LINES);//开启LINES绘制模式
        GL.Color(clr);//设置颜色
        GL.Vertex3(points[0].x, points[0].y, 0);//设置点
        GL.Vertex3(points[1].x, points[1].y, 0);//设置点
        GL.End();//结束
        GL.Begin(GL.LINES);//开启LINES绘制模式
        GL.Color(clr);//设置颜色
        GL.Vertex3(points[0].x, points[0].y, 0);//设置点
        GL.Vertex3(points[2].x, points[2].y, 0);//设置点
        GL.End();//结束
        // Three points: the triangle 0-1, 0-2, 2-1.
        if (points.Length == 3)
        {
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.End();//结束
        }
        else if (points.Length == 4)
        {
            // Four points: 0-1, 0-2, 2-3 and 1-3.
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.End();//结束
        }
        else if (points.Length == 5)
        {
            // Five points: the even chain 0-2-4 and the odd chain 1-3, closed by 3-4.
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.Vertex3(points[4].x, points[4].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.Vertex3(points[4].x, points[4].y, 0);//设置点
            GL.End();//结束
        }
        else if (points.Length == 6)
        {
            // Six points: the even chain 0-2-4 and the odd chain 1-3-5, closed by 4-5.
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[0].x, points[0].y, 0);//设置点
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[2].x, points[2].y, 0);//设置点
            GL.Vertex3(points[4].x, points[4].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[1].x, points[1].y, 0);//设置点
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[3].x, points[3].y, 0);//设置点
            GL.Vertex3(points[5].x, points[5].y, 0);//设置点
            GL.End();//结束
            GL.Begin(GL.LINES);//开启LINES绘制模式
            GL.Color(clr);//设置颜色
            GL.Vertex3(points[4].x, points[4].y, 0);//设置点
            GL.Vertex3(points[5].x, points[5].y, 0);//设置点
            GL.End();//结束
        }
    }
}
