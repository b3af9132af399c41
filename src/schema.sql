-- The game's database: accounts with their room id, and the world chat.
CREATE TABLE IF NOT EXISTS users (
    name VARCHAR(64) NOT NULL PRIMARY KEY,
    password VARCHAR(64) NOT NULL,
    roomid INT NOT NULL DEFAULT 1
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS chat (
    id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(64) NOT NULL,
    time VARCHAR(64) NOT NULL,
    body TEXT NOT NULL
) DEFAULT CHARSET = utf8mb4;
