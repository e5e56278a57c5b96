using UnityEngine;
using System;

public class NotificationManager : MonoBehaviour
{
    
    private static NotificationManager _instance;

    private Action OnNotify;

    void Awake()
    {
        // Проверяем, если экземпляр данного класса ( _instance) еще не был создан, то создаем.
        // Таким образом, создаться или один, или ни одного
        if (_instance == null)
        {
            // Сохраняем данный экземляр
            _instance = this;
            // Не удаляем данный объект при перезагрузке сцены
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Удаляем новый созданный объект (! 1 экземпляр на сцене)
            Destroy(gameObject);
        }

        // Init also runs on a duplicate that is being destroyed, so every pending notification is
        // cancelled whenever a copy wakes.
        Init();
    }

    // Получить экземпляр для обращения к другим ресурсам
    public static NotificationManager GetInstance()
    {
        return NotificationManager._instance;
    }

    public void Init()
    {
        LocalNotification.CancelAllNotifications();
    }
}
