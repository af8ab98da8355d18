/*
 * Renders a lattice matrix into a generated texture, one fineValue-by-fineValue block of pixels
 * per cell, and shows it on this object's Image, sized latticeSize units per cell. Cells with no
 * lattice, including an optional ring of outlineSize cells around the matrix, take outlineColor.
 * Null lattices also take outlineColor when showNullLattice is set, and every other cell takes
 * imageColor. Each call frees the sprite and texture made by the previous call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LatticeMatrixImage : MonoBehaviour {

    public bool inCenter = false;
    public int fineValue = 16;
    public int latticeSize = 128;

    public bool showNullLattice = true;
    public bool outline = true;
    [Range(0, 100)]
    public int outlineSize = 1;

    public Color imageColor = Color.white;
    public Color outlineColor = Color.white;

    // The sprite that the last SetImage made, freed with its texture when the next one replaces it.
    private Sprite madeSprite;

    private void Start () {
		
	}

    public void SetImage(LatticeMatrix levelMatrix)
    {
        var image = GetComponent<Image>();

        int x = levelMatrix.xCount;
        int y = levelMatrix.yCount;

        int addX = 0;
        int addY = 0;

        if (outline)
        {
            // Example: a 5x4 matrix with outlineSize 1 becomes 7x6 cells, and the -1 offset makes
            // the first column and row look up lattice coordinate -1.
            x += outlineSize * 2;
            y += outlineSize * 2;
            addX = -outlineSize;
            addY = -outlineSize;
        }

        // With fineValue 16 and 7x6 cells this makes a 112x96 texture.
        var texture = new Texture2D(x * fineValue, y * fineValue);
        for (int xx = 0; xx < x; xx++)
        {
            for (int yy = 0; yy < y; yy++)
            {
                // Texture rows count from the bottom, so lattice row 0 is drawn at the bottom of
                // the image.
                Lattice thisLattice = levelMatrix.GetLattice(xx + addX, yy + addY);
                Color thisColor = imageColor;
                if (thisLattice == null)
                {
                    thisColor = outlineColor;
                }else if (thisLattice.isNull && showNullLattice)
                {
                    thisColor = outlineColor;
                }
                SetPixel(texture, xx, yy, thisColor, fineValue);
            }
        }
        // Apply the change to texture
        texture.wrapMode = TextureWrapMode.Repeat;
        texture.filterMode = FilterMode.Bilinear;
        texture.Apply();

        var newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        if (madeSprite != null)
        {
            Destroy(madeSprite.texture);
            Destroy(madeSprite);
        }
        madeSprite = newSprite;
        image.sprite = newSprite;
        image.type = Image.Type.Simple;
        Vector2 size = new Vector2(x * latticeSize, y * latticeSize);
        image.rectTransform.sizeDelta = size;

        if (inCenter)
        {
            float addValue = 64;
            if (outline)
            {
                // Example: outlineSize 1 shifts by 192 on both axes; the 128 and 64 are fixed and
                // do not follow latticeSize.
                addValue = outlineSize * 128 + 64;
            }
            transform.localPosition = new Vector3(-addValue, -addValue, 0);
        }
    }

    //颜色处理的函数
    void SetPixel(Texture2D texture, int x, int y, Color color, int pixelSize)
    {
        for (int i = 0; i < pixelSize; i++)
        {
            for (int j = 0; j < pixelSize; j++)
            {
                texture.SetPixel(x * pixelSize + i, y * pixelSize + j, color);
            }
        }

    }

}
