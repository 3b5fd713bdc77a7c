/*
 * Runs the settings palette: zoom buttons and buttons that grow or shrink the map by one row or
 * column on either side. The map string starts with width and height as two digits each, followed
 * by width*height tile characters row by row and then three trailing characters.
 * generateBoundsMapTilesInfoSizeMap splits the string and writes the new header. A per-tile
 * ChangeMapFunc or a blank row then builds the new tiles, and addLastChars restores the trailer
 * before the result is loaded into the editor. The fields carry state between these calls, so they
 * must run in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MapEditor;

namespace MapEditor
{
    public class SettingsPalette : MonoBehaviour
    {
        /// <summary>
        /// Called once per tile with x and y set to its column and row; it either appends to
        /// generatedMap or skips the tile.
        /// </summary>
        private delegate void ChangeMapFunc(char c);


        private const float MAX_SIZE = 20f;
        /// <summary>
        /// Lower limit for both map width and height, and also for the camera's orthographic size.
        /// </summary>
        private const float MIN_SIZE = 4f;

        string mapTileInfo;
        int originalWidth, originalHeight;
        int width, height;
        string generatedMap;
        string lastChars;
        /// <summary>
        /// Column and row of the tile being visited in changeMapBounds.
        /// </summary>
        int x, y;

        void Awake()
        {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
        }

        void clickChange()
        {
            transform.parent.GetComponent<PaletteController>().changePalette();
            // Leaving the settings palette also enables the add button.
            EditorController.instance.savePanelController.enableAddButton(true);
        }

        void adjustZoom()
        {
            StartCoroutine(adjustZoom2());
        }

        IEnumerator adjustZoom2()
        {
            yield return new WaitForEndOfFrame();
            EditorController.instance.adjustZoom();
        }

        void zoomIn()
        {
            StartCoroutine(zoomIn2());
        }

        IEnumerator zoomIn2()
        {
            yield return new WaitForEndOfFrame();
            // Each step changes the view size by 10% and clamps it, so 10 becomes about 9.09. The
            // zoom limits, palette scale and scroll limits are then refreshed from the new size.
            Camera.main.orthographicSize /= 1.1f;
            if (Camera.main.orthographicSize < MIN_SIZE)
            {
                Camera.main.orthographicSize = MIN_SIZE;
            }
            EditorController.instance.editorCameraScale.updateZoomLimits();
            transform.parent.GetComponent<PaletteController>().updatePositionAndScale();
            EditorController.instance.scrollCamera.updateLimits();
        }

        void zoomOut()
        {
            StartCoroutine(zoomOut2());
        }

        IEnumerator zoomOut2()
        {
            yield return new WaitForEndOfFrame();
            Camera.main.orthographicSize *= 1.1f;
            if (Camera.main.orthographicSize > EditorController.instance.editorCameraScale.cameraScaleMaxZoom)
            {
                Camera.main.orthographicSize = EditorController.instance.editorCameraScale.cameraScaleMaxZoom;
            }
            EditorController.instance.editorCameraScale.updateZoomLimits();
            transform.parent.GetComponent<PaletteController>().updatePositionAndScale();
            EditorController.instance.scrollCamera.updateLimits();
        }

        void OnDestroy()
        {
            // Clears press checking only while the controller still exists.
            if (MultiTouchButtonController.instance)
            {
                MultiTouchButtonController.instance.checkPressing = false;
            }
        }

        void generateBoundsMapTilesInfoSizeMap(int incX, int incY)
        {
            mapTileInfo = EditorController.instance.editorGenerateMap.getCurrentMapString();
            // For example, a header of 0906 gives a 9 by 6 map, and with incY 1 the new header is
            // 0907. ToString("00") keeps two digits, which is enough for MAX_SIZE 20.
            originalWidth = width = int.Parse(mapTileInfo.Substring(0, 2));
            originalHeight = height = int.Parse(mapTileInfo.Substring(2, 2));
            mapTileInfo = mapTileInfo.Substring(4);
            removeLastChars();

            width += incX;
            height += incY;
            generatedMap = width.ToString("00");
            generatedMap += height.ToString("00");
        }

        void changeMapBounds(ChangeMapFunc func)
        {
            x = 0;
            y = 0;
            // Consumes mapTileInfo one character at a time; x wraps to 0 and y advances after
            // every originalWidth tiles.
            while (mapTileInfo.Length > 0)
            {
                func(mapTileInfo[0]);
                x++;
                if (x >= originalWidth)
                {
                    x = 0;
                    y++;
                }
                mapTileInfo = mapTileInfo.Substring(1);
            }
        }

        string getNewLineString()
        {
            var newLine = "";
            for (var j = 0; j < width; j++)
            {
                newLine += EditorController.instance.data.nothingType.ToString();
            }
            return newLine;
        }

        void incTop()
        {
            if (EditorController.instance.editorGenerateMap.height >= MAX_SIZE)
            {
                return;
            }
            generateBoundsMapTilesInfoSizeMap(0, 1);

            generatedMap += mapTileInfo;

            // The blank row goes after the existing rows, at the top edge, since decTop drops the
            // last row of the string and decDown the first.
            generatedMap += getNewLineString();

            addLastChars();
            Debug.Log("Generated: " + generatedMap);
            EditorController.instance.editorGenerateMap.loadMap(generatedMap);
            adjustZoom();
            EditorController.instance.savePanelController.enableAddButton(true);
        }

        void incDown()
        {
            if (EditorController.instance.editorGenerateMap.height >= MAX_SIZE)
            {
                return;
            }
            generateBoundsMapTilesInfoSizeMap(0, 1);

            // Here the blank row goes before the existing rows, at the down edge.
            generatedMap += getNewLineString();

            generatedMap += mapTileInfo;

            addLastChars();
            EditorController.instance.editorGenerateMap.loadMap(generatedMap);
            adjustZoom();
            EditorController.instance.savePanelController.enableAddButton(true);
        }

        void incLeft()
        {
            if (EditorController.instance.editorGenerateMap.width >= MAX_SIZE)
            {
                return;
            }
            // Width grows by one, and incLeftFunction adds a nothing tile at the start of each
            // row.
            changeMapBoundsAndLoad(1, 0, incLeftFunction);
        }

        void incRight()
        {
            if (EditorController.instance.editorGenerateMap.width >= MAX_SIZE)
            {
                return;
            }
            // incRightFunction adds the nothing tile after each row's last tile instead.
            changeMapBoundsAndLoad(1, 0, incRightFunction);
        }
        void decLeft()
        {
            if (EditorController.instance.editorGenerateMap.width <= MIN_SIZE)
            {
                return;
            }
            changeMapBoundsAndLoad(-1, 0, decLeftFunction);
        }
        void decRight()
        {
            if (EditorController.instance.editorGenerateMap.width <= MIN_SIZE)
            {
                return;
            }
            changeMapBoundsAndLoad(-1, 0, decRightFunction);
        }
        void decTop()
        {
            if (EditorController.instance.editorGenerateMap.height <= MIN_SIZE)
            {
                return;
            }

            changeMapBoundsAndLoad(0, -1, decTopFunction);
        }
        void decDown()
        {
            if (EditorController.instance.editorGenerateMap.height <= MIN_SIZE)
            {
                return;
            }

            changeMapBoundsAndLoad(0, -1, decDownFunction);
        }

        void changeMapBoundsAndLoad(int incX, int incY, ChangeMapFunc func)
        {
            // Enables the add button before any work, since every resize changes the open map. The
            // result is only loaded into the editor, not written to PlayerPrefs here.
            EditorController.instance.savePanelController.enableAddButton(true);
            generateBoundsMapTilesInfoSizeMap(incX, incY);
            changeMapBounds(func);
            addLastChars();
            EditorController.instance.editorGenerateMap.loadMap(generatedMap);
            adjustZoom();
        }

        void incLeftFunction(char c)
        {
            // x is 0 at each row start, so a 9-wide row gains a nothing tile in front and becomes
            // 10 wide.
            if (x == 0)
            {
                generatedMap += EditorController.instance.data.nothingType.ToString();
            }
            generatedMap += c.ToString();
        }

        void incRightFunction(char c)
        {
            generatedMap += c.ToString();
            if (x == originalWidth - 1)
            {
                generatedMap += EditorController.instance.data.nothingType.ToString();
            }
        }

        void decLeftFunction(char c)
        {
            // Dropping column 0 of every row shrinks the width by one.
            if (x == 0)
            {
                return;
            }
            generatedMap += c.ToString();
        }
        void decRightFunction(char c)
        {
            if (x == originalWidth - 1)
            {
                return;
            }
            generatedMap += c.ToString();
        }
        void decTopFunction(char c)
        {
            // Drops the last row of the string, which is the top edge.
            if (y == originalHeight - 1)
            {
                return;
            }
            generatedMap += c.ToString();
        }

        void decDownFunction(char c)
        {
            // Drops row 0, the down edge.
            if (y == 0)
            {
                return;
            }
            generatedMap += c.ToString();
        }

        void removeLastChars()
        {
            // Needs at least three characters. The trailer is set aside so the tile walk sees only
            // tiles.
            lastChars = mapTileInfo.Substring(mapTileInfo.Length - 3);
            mapTileInfo = mapTileInfo.Substring(0, mapTileInfo.Length - 3);
        }

        void addLastChars()
        {
            generatedMap += lastChars;
        }
    }
}
