CREATE TABLE Artikel (Nr INT PRIMARY KEY, Bezeichnung VARCHAR(50), Preis FLOAT);
CREATE TABLE Warenkorb (Artikel INT, Preis FLOAT);
