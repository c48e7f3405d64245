/*
 * Records pointer strokes as world-space LineRenderers while the pointer is pressed inside this UI
 * element, with each stroke on its own child object. Capture converts the element's rect from a
 * 1080×1920 reference layout to screen pixels. At the end of the frame it reads those pixels,
 * encodes them as JPG and writes them to fileName under persistentDataPath. ShowSignature loads a
 * saved image into showImage, and Clear removes all strokes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using System;

/// <summary>
/// 签名
/// </summary>
public class Signature : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    private struct myLine
    {
        public Vector3 StartPoint;
        public Vector3 EndPoint;
    }

    public Material lineMaterial;
    public int lineWidth = 1;

    LineRenderer line;
    /// <summary>
    /// Holds every stroke renderer, including the current empty one, so Clear can destroy them all.
    /// </summary>
    List<LineRenderer> writedLines;
    bool isMousePressed;
    bool isMouseInRect;
    List<Vector3> pointsList;
    Vector3 mousePos;
    public string fileName;
    public bool isAfterWrite;
    public ReceiptUpload receipt;


    /// <summary>
    /// Guards _Init so the lists and the first line are set up only once.
    /// </summary>
    bool m_init;

    public RawImage showImage;

    void Awake()
    {
        _Init();
    }

    private void _Init()
    {
        if (m_init)
        {
            return;
        }
        m_init = true;

        // Both lists must exist before AddLine, which clears pointsList and registers the new
        // renderer.
        pointsList = new List<Vector3>();
        writedLines = new List<LineRenderer>();
        AddLine();
        isMousePressed = false;


        fileName = Application.persistentDataPath + "/Screenshot.jpg"; //保存的路径和名称
    }

    void Update()
    {
        if (isMousePressed && isMouseInRect)
        {
            // Projects the pointer one unit beyond the near clip plane so the world-space line
            // sits in front of the camera.
            mousePos = Camera.main.ScreenToWorldPoint(
                 new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane + 1));

            // A point equal to one already in the stroke is skipped, so holding still adds no
            // vertices. Each new point grows the vertex count by one and fills the last slot.
            if (!pointsList.Contains(mousePos))
            {
                pointsList.Add(mousePos);
                line.SetVertexCount(pointsList.Count);
                line.SetPosition(pointsList.Count - 1, mousePos);
            }
        }
    }

    public Vector2 ComputePostion()
    {
        Vector2 position = new Vector2();
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Scales the anchored position from the 1080×1920 reference to screen pixels; for example,
        // x 540 on a 720-wide screen gives 360.
        float x = rectTransform.anchoredPosition.x * Screen.width / 1080;
        float y = rectTransform.anchoredPosition.y * Screen.height / 1920;
        position = new Vector2(x, y);
        return position;
    }

    public void Capture()
    {
        Capture(fileName);
    }

    public void Capture(string filePath)
    {
        Vector2 position = ComputePostion();
        float width = GetComponent<RectTransform>().sizeDelta.x * Screen.width / 1080;
        // A negative scaled width is counted from the full screen width, so -100 on a 1080-wide
        // screen becomes 980; the height is handled the same way.
        if (width < 0)
        {
            width += Screen.width;
        }
        float height = GetComponent<RectTransform>().sizeDelta.y * Screen.height / 1920;
        if (height < 0)
        {
            height += Screen.height;
        }
        Rect rect = new Rect(position.x, position.y, width, height);
        // Pixels can only be read after rendering finishes, so the save runs as a coroutine that
        // waits for the end of the frame.
        StartCoroutine(SaveTexture2D1(filePath, rect));
    }

    /*保存jpg*/
    IEnumerator SaveTexture2D1(string path, Rect rect)
    {
        //在每一帧渲染结束时候获取显存数据                 
        yield return new WaitForEndOfFrame();

        new WaitForEndOfFrame();

        // ReadPixels copies from the active screen target, with its origin at the bottom left,
        // into the RGB24 texture at (0, 0).
        Texture2D tex = new Texture2D( (int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0, false);
        tex.Apply();
        //编码压缩
        byte[] bytes = TextureToJPG(tex);


        Destroy(tex);
        // An existing file is overwritten in place and a missing one is created; either way the
        // stream is closed before the coroutine ends.
        if (File.Exists(path))
        {
            FileStream fs = File.OpenWrite(path);
            fs.Seek(0, SeekOrigin.Begin);
            fs.Write(bytes, 0, bytes.Length);
            // An older, longer file loses its trailing bytes.
            fs.SetLength(bytes.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
        }
        else
        {
            FileStream fs = File.Create(path);
            fs.Seek(0, SeekOrigin.Begin);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
        }
    }

    /// <summary>
    /// 训中的纹理转为 jpg格式的二进制数据
    /// </summary>
    /// <param name="inputTex"> 所要转换的源纹理</param>
    /// <returns>jpg格式的二进制数据, 可以保存到硬盘上</returns>
    public byte[] TextureToJPG(Texture inputTex)
    {
        //GPU的shader
        Shader _shader = Shader.Find("Sprites/Default");
        // The source is blitted into a temporary ARGB32 render texture and read back as a
        // Texture2D.
        RenderTexture _temp = RenderTexture.GetTemporary(inputTex.width, inputTex.height, 0, RenderTextureFormat.ARGB32);
        Material _material = new Material(_shader);
        Graphics.Blit(inputTex, _temp, _material);

        // The render target is switched only for ReadPixels, then restored before the temporary
        // texture is released.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = _temp;

        // 将_tmep转换为Texture2D再保存
        Texture2D _outputTex = new Texture2D(_temp.width, _temp.height, TextureFormat.ARGB32, false);
        _outputTex.ReadPixels(new Rect(0, 0, _temp.width, _temp.height), 0, 0);
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(_temp);
        //编码为jpg
        var bytes = _outputTex.EncodeToJPG(10240);
        // The material and the readback texture are destroyed here, while the caller destroys the
        // input texture.
        Destroy(_material);
        Destroy(_outputTex);

        return bytes;
    }

    IEnumerator SaveTexture2D(string path, Rect rect)
    {
        //在每一帧渲染结束时候获取显存数据                 
        yield return new WaitForEndOfFrame();

        new WaitForEndOfFrame();

        // Repeats the read, encode and write steps of SaveTexture2D1 for the given rect and path.
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0, false);
        tex.Apply();
        //编码压缩
        byte[] bytes = TextureToJPG(tex);


        Destroy(tex);
        if (File.Exists(path))
        {
            FileStream fs = File.OpenWrite(path);
            fs.Seek(0, SeekOrigin.Begin);
            fs.Write(bytes, 0, bytes.Length);
            // An older, longer file loses its trailing bytes.
            fs.SetLength(bytes.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
        }
        else
        {
            FileStream fs = File.Create(path);
            fs.Seek(0, SeekOrigin.Begin);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            fs.Dispose();
            fs = null;
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Drawing in Update needs both isMousePressed and isMouseInRect, so leaving the rect
        // pauses a stroke without ending it.
        isMousePressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseInRect = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isMouseInRect = true;

    }

    void AddLine()
    {
        // Each stroke gets its own child GameObject, and the width is 0.01 world units per
        // lineWidth step, so lineWidth 3 gives 0.03.
        GameObject myLine = new GameObject();
        LineRenderer line = myLine.AddComponent<LineRenderer>();
        line.material = lineMaterial;
        line.SetVertexCount(0);
        line.SetWidth(0.01f * lineWidth, 0.01f * lineWidth);
        line.SetColors(Color.green, Color.green);
        line.useWorldSpace = true;
        line.sortingLayerName = "Ignore Raycast";
        line.sortingOrder = 999;
        // The new renderer becomes the one Update appends to, and pointsList restarts empty for
        // it.
        this.line = line;
        pointsList.Clear();
        writedLines.Add(myLine.GetComponent<LineRenderer>());

        myLine.transform.SetParent(this.transform);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing after a press ends the stroke by starting a fresh renderer, and isAfterWrite
        // is set on every pointer-up.
        if (isMousePressed)
        {
            AddLine();
        }
        isMousePressed = false;

        isAfterWrite = true;
    }

    public void Clear()
    {
        // Every stroke object is detached and destroyed, then a fresh empty line is added so
        // drawing can continue.
        foreach (var line in writedLines)
        {
            line.transform.SetParent(null);
            Destroy(line.gameObject);
        }
        writedLines.Clear();
        isAfterWrite = false;
        AddLine();
    }



    public void ShowSignature(string filePath = null)
    {
        // A null or blank path falls back to the saved capture, given as a file URL.
        if (filePath == null || filePath.Trim().Length <= 0)
        {
            filePath = "file:///" + fileName;
        }
        WWW www = new WWW(filePath);
        // Loops on the calling frame until the request is done, then shows the loaded texture.
        while (!www.isDone)
        {
            new WaitForSeconds(0.3f);
        }
        showImage.texture = www.texture;
    }
}
