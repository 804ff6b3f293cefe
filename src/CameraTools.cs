/*
 * Static camera zoom state. m_iZoom is an index into four orthographic sizes. AUTO jumps to index
 * 2, MAX and MIN step up or down with clamping, and any other type cycles forward with
 * wrap-around. Each mode also sets its own wheelSpeed.
 */
using UnityEngine;

public class CameraTools{

	static float[] m_aZoomData = new float[]{2f,3f,4f,2.6f};
	static int m_iZoom = -99;

	public static float wheelSpeed =0.01f;

	public static void f_Zoom(Camera tCamera,Transform L_B_P,Transform R_T_P,EM_ZoomType tEM_ZoomType){

		if( tEM_ZoomType == EM_ZoomType.AUTO ){

			m_iZoom = 2;
			wheelSpeed =0.008f;

		}
		else if( tEM_ZoomType == EM_ZoomType.MAX ){

			// At the top, the index is clamped to Length and the method returns without changing
			// the camera size. A later MIN call then steps back down to 3.
			m_iZoom++;
			wheelSpeed =0.003f;

			if( m_iZoom >= m_aZoomData.Length){
				m_iZoom = m_aZoomData.Length;
				return;
			}

		}else if( tEM_ZoomType == EM_ZoomType.MIN ){
			
			m_iZoom--;
			wheelSpeed =0.01f;
			
			if( m_iZoom <= 0){
				m_iZoom = 0;
				return;
			}
			
		}else{

			m_iZoom++;
			wheelSpeed =0.008f;

			// Wraps the cycle. From index 3 the step gives 4, which equals Length, so the index
			// becomes 0 and the size becomes 2.
			if( m_iZoom == m_aZoomData.Length ){
				m_iZoom = 0;
			}

		}


		tCamera.orthographicSize = m_aZoomData[m_iZoom];



	}

	public static void f_Zoom_Size(Camera tCamera,EM_ZoomType tEM_ZoomType){

		if( tEM_ZoomType == EM_ZoomType.AUTO ){

			wheelSpeed =0.005f;

			// The enum's integer value is used directly as the index into m_aZoomData.
			tCamera.orthographicSize = m_aZoomData[(int)tEM_ZoomType];

		}


	}

	static Vector3 PreMouseMPos;
	static Vector3 m_CameraPos;

}
