{ "Version": 1, "CurrentLanguage": "Thai", "Dictionary": { "Pouch of Gems": "ถุงอัญมณี", "Chest of Gems": "หีบอัญมณี", "Login": "เข้าสู่ระบบ" } }
