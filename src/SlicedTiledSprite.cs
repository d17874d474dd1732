/*
 * Builds the mesh for a nine-slice sprite whose centre is repeated as whole tiles instead of
 * stretched, with the last tile in each direction cut to fit. Build first counts tiles, then
 * writes the triangle indices, then computes row heights and their V coordinates, and finally
 * crosses each row with the column positions and U coordinates to fill vertices and UVs before
 * scaling, colouring and swapping in the new mesh.
 */
using UnityEngine;

public class SlicedTiledSprite : tk2dSlicedSprite
{	
	public bool dontShowLeftPart;
	
	public override void Build() {
		// Each count is the number of centre tiles needed to cover the size between the borders,
		// rounded up, plus 2 for the two border slices.
		int tilesX = Mathf.CeilToInt((this.dimensions.x * this.CurrentSprite.texelSize.x - (this.borderLeft + this.borderRight) * this.CurrentSprite.untrimmedBoundsData[1].x)/(this.CurrentSprite.untrimmedBoundsData[1].x*(1f - this.borderLeft - this.borderRight))) + 2;
		int tilesY = Mathf.CeilToInt((this.dimensions.y * this.CurrentSprite.texelSize.y - (this.borderTop + this.borderBottom) * this.CurrentSprite.untrimmedBoundsData[1].y)/(this.CurrentSprite.untrimmedBoundsData[1].y*(1f - this.borderTop - this.borderBottom))) + 2;
		int vertexCount = tilesX * tilesY * 4;
		this.meshUvs = new Vector2[vertexCount];
		this.meshVertices = new Vector3[vertexCount];
		this.meshColors = new Color32[vertexCount];
		// A row holds the two border quads, one quad per centre tile, and a zero-width seam quad
		// between neighbouring tiles, where two vertices share a position but carry different UVs;
		// k centre tiles give tilesX k + 2 and 2k + 1 quads.
		int iIndexCountX = tilesX + (tilesX-3>=0?tilesX-3:0);
		int iIndexCountY = tilesY + (tilesY-3>=0?tilesY-3:0);
		int indexCount = iIndexCountX * iIndexCountY * 6;
		this.meshIndices = new int[indexCount];
		this.meshNormals = new Vector3[0];
		this.meshTangents = new Vector4[0];
		for (int i = 0; i < iIndexCountY; i++) {
			int rowQuads = iIndexCountX;
			// Hiding the left part drops the first quad of every row, which is the left border,
			// and packs the remaining quads; the unused tail of meshIndices stays zero and forms
			// zero-area triangles.
			if (dontShowLeftPart) {
				rowQuads--;
			}
			for (int j = 0; j < iIndexCountX; j++) {
				int index = j;
				if (dontShowLeftPart) {
					index = j - 1;
					if (j==0) {
						continue;
					}
				}
				// Rows of vertices are iIndexCountX + 1 wide; each quad is two triangles over its
				// lower-left, upper-left, lower-right and upper-right vertices.
				this.meshIndices[(index + i * rowQuads) * 6] = j + i * (iIndexCountX + 1);
				this.meshIndices[(index + i * rowQuads) * 6 + 1] = j + (i + 1) * (iIndexCountX + 1);
				this.meshIndices[(index + i * rowQuads) * 6 + 2] = j + 1 + i * (iIndexCountX + 1);
				this.meshIndices[(index + i * rowQuads) * 6 + 3] = j + 1 + i * (iIndexCountX + 1);
				this.meshIndices[(index + i * rowQuads) * 6 + 4] = j + (i + 1) * (iIndexCountX + 1);
				this.meshIndices[(index + i * rowQuads) * 6 + 5] = j + 1 + (i + 1) * (iIndexCountX + 1);
			}
		}
		float texelSizeX = this.CurrentSprite.texelSize.x;
		float texelSizeY = this.CurrentSprite.texelSize.y;
		Vector3[] positions = this.CurrentSprite.positions;
		float spriteWidth = positions[1].x - positions[0].x;
		float spriteHeight = positions[2].y - positions[0].y;
		float borderTopSize = this.borderTop * spriteHeight;
		float borderBottomSize = this.borderBottom * spriteHeight;
		float borderRightSize = this.borderRight * spriteWidth;
		float borderLeftSize = this.borderLeft * spriteWidth;
		float centerU = 1f - this.borderLeft - this.borderRight;
		float centerV = 1f - this.borderTop - this.borderBottom;
		float centerWidth = centerU * spriteWidth;
		float centerHeight = centerV * spriteHeight;
		float totalWidth = this.dimensions.x * texelSizeX;
		float totalHeight = this.dimensions.y * texelSizeY;
		Vector2[] uvs = this.CurrentSprite.uvs;
		Vector2 uvStepX = uvs[1] - uvs[0];
		Vector2 uvStepY = uvs[2] - uvs[0];
		int vertexIndex = 0;
		int uvIndex = 0;
		int rowCount = iIndexCountY * 2 + 1;
		Vector3[] rowPositions = new Vector3[rowCount];
		// Row heights are the bottom edge, then the start and end of each centre tile, where the
		// tile that reaches the top border is cut to end at totalHeight - borderTopSize, then the
		// top edge.
		rowPositions[vertexIndex++] = new Vector3(0f, 0f, 0f);
		for (int j = 2; j < iIndexCountY; j++) {
			rowPositions[vertexIndex++] = new Vector3(0f, borderBottomSize + ((float)j - 2f) * centerHeight, 0f);
			if (borderBottomSize + ((float)j - 1f) * centerHeight >= totalHeight - borderTopSize) {
				rowPositions[vertexIndex++] = new Vector3(0f, totalHeight - borderTopSize, 0f);
				break;
			}
			rowPositions[vertexIndex++] = new Vector3(0f, borderBottomSize + ((float)j - 1f) * centerHeight, 0f);
		}
		rowPositions[vertexIndex++] = new Vector3(0f, totalHeight, 0f);
		Vector2[] rowUvs = new Vector2[rowCount];
		rowUvs[uvIndex++] = uvs[0];
		for (int j = 2; j < iIndexCountY; j++) {
			if (borderBottomSize + ((float)j - 1f) * centerHeight >= totalHeight - borderTopSize) {
				// The cut tile keeps the part of the centre nearest the top border: with fraction
				// 0.5 its V runs from the middle of the centre region to where the top border
				// begins.
				float fraction = (totalHeight - borderTopSize - borderBottomSize - ((float)j - 2f) * centerHeight) / centerHeight;
				rowUvs[uvIndex++] = uvs[0] + uvStepY * (1f - this.borderTop) - uvStepY * centerV * fraction;
				rowUvs[uvIndex++] = uvs[0] + uvStepY * (1f - this.borderTop);
				break;
			}
			rowUvs[uvIndex++] = uvs[0] + uvStepY * this.borderBottom;
			rowUvs[uvIndex++] = uvs[0] + uvStepY * (this.borderBottom + centerV);
		}
		rowUvs[uvIndex++] = uvs[0] + uvStepY;
		vertexIndex = 0;
		uvIndex = 0;
		for (int j = 0; j < iIndexCountY + 1; j++) {
			this.meshVertices[vertexIndex++] = rowPositions[j];
			for (int column = 2; column < iIndexCountX; column++) {
				this.meshVertices[vertexIndex++] = rowPositions[j] + new Vector3(borderLeftSize + ((float)column - 2f) * centerWidth, 0f, 0f);
				// Columns follow the same pattern; the last tile ends at totalWidth -
				// borderRightSize and its U range is cut as for rows.
				if (borderLeftSize + ((float)column - 1f) * centerWidth >= totalWidth - borderRightSize) {
					this.meshVertices[vertexIndex++] = rowPositions[j] + new Vector3(totalWidth - borderRightSize, 0f, 0f);
					break;
				}
				this.meshVertices[vertexIndex++] = rowPositions[j] + new Vector3(borderLeftSize + ((float)column - 1f) * centerWidth, 0f, 0f);
			}
			this.meshVertices[vertexIndex++] = rowPositions[j] + new Vector3(totalWidth, 0f, 0f);
			this.meshUvs[uvIndex++] = rowUvs[j];
			for (int column = 2; column < iIndexCountX; column++) {
				if (borderLeftSize + ((float)column - 1f) * centerWidth >= totalWidth - borderRightSize) {
					float fractionX = (totalWidth - borderRightSize - borderLeftSize - ((float)column - 2f) * centerWidth) / centerWidth;
					this.meshUvs[uvIndex++] = rowUvs[j] + uvStepX * (1f - this.borderRight) - uvStepX * centerU * fractionX;
					this.meshUvs[uvIndex++] = rowUvs[j] + uvStepX * (1f - this.borderRight);
					break;
				}
				this.meshUvs[uvIndex++] = rowUvs[j] + uvStepX * this.borderLeft;
				this.meshUvs[uvIndex++] = rowUvs[j] + uvStepX * (this.borderLeft + centerU);
			}
			this.meshUvs[uvIndex++] = rowUvs[j] + uvStepX;
		}
		// Scaling covers the whole allocated array; any vertices beyond those written stay at the
		// origin.
		for (int l = 0; l < vertexCount; l++) {
			this.meshVertices[l] = Vector3.Scale(this.meshVertices[l], this.scale);
		}
		tk2dSpriteGeomGen.SetSpriteColors(this.meshColors, 0, vertexCount, this._color, this.collectionInst.premultipliedAlpha);
		Mesh mesh = new Mesh();
		mesh.vertices = this.meshVertices;
		mesh.uv = this.meshUvs;
		mesh.colors32 = this.meshColors;
		mesh.triangles = this.meshIndices;
		mesh.RecalculateBounds();
		// The mesh of the previous build is replaced, so it is destroyed.
		Destroy(GetComponent<MeshFilter>().mesh);
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
