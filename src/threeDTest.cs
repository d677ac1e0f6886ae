/*
 * Drives an orbit camera around a cube. W and S move the cube along its own facing, A and D turn
 * it at 60 degrees per second, and the arrow keys change angle. Each frame the camera is placed
 * dis units from the cube along a direction built from the cube's yaw and angle, then turned to
 * look at the cube.
 */
using UnityEngine;

public class threeDTest : MonoBehaviour {
    public GameObject cube;
    public GameObject camera;
    public float dis;//相机与man之间距离
    public float angle;//水平方向偏转角
    public float speed;
    // Use this for initialization
    void Start () {
        speed = 4;
    }

    // Update is called once per frame
    void Update () {
        //视角旋转（偏转角变化）
        if (Input.GetKey(KeyCode.DownArrow))
            angle -= 0.4f;
        if (Input.GetKey(KeyCode.UpArrow))
            angle += 0.4f;

        //移动及转身调整
        if (Input.GetKey(KeyCode.W)) cube.transform.Translate(Vector3.forward * Time.deltaTime * speed, Space.Self);
        if (Input.GetKey(KeyCode.S)) cube.transform.Translate(Vector3.back * Time.deltaTime * speed, Space.Self);
        //转身调整
        //for向量 Time.deltaTime计算偏转角度
        if (Input.GetKey(KeyCode.A)) cube.transform.Rotate(Vector3.up, -60 * Time.deltaTime);
        if (Input.GetKey(KeyCode.D)) cube.transform.Rotate(Vector3.up, 60 * Time.deltaTime);
        //计算相机位置(球坐标法)
        Matrix4x4 revolveMatrix_1 = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(cube.transform.eulerAngles.y + 180, Vector3.up), Vector3.one);
        Matrix4x4 revolveMatrix_2 = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(cube.transform.eulerAngles.y, Vector3.up), Vector3.one);
        Vector3 revolveDir = new Vector3(0, 0, 1);//朝向向量
        Vector3 revolveAxis = new Vector3(1, 0, 0);//旋转轴
        // revolveDir becomes +Z turned by the cube's yaw plus 180, pointing behind the cube;
        // revolveAxis becomes +X turned by the yaw, the cube's sideways axis.
        revolveDir = revolveMatrix_1.MultiplyPoint3x4(revolveDir);
        revolveAxis = revolveMatrix_2.MultiplyPoint3x4(revolveAxis);
        // Tilting that direction about the sideways axis by angle lifts or lowers the camera; at
        // angle 0 it sits level behind the cube.
        Matrix4x4 revolveMatrix_3 = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(angle, revolveAxis), Vector3.one);
        revolveDir = revolveMatrix_3.MultiplyPoint3x4(revolveDir);
        camera.transform.position = cube.transform.position + revolveDir * dis;
        //相机朝向
        Vector3 dirction = cube.transform.position - camera.transform.position;
        camera.transform.rotation = Quaternion.LookRotation(dirction);//设置相机的朝向方向


    }
}
